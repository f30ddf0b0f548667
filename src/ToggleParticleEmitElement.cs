using UnityEngine;


/// <summary>
/// Each Play flips the emit flag of a legacy EllipsoidParticleEmitter.
/// </summary>
public class ToggleParticleEmitElement : Element {
	public EllipsoidParticleEmitter particle;

	public override void Play()
	{
		particle.emit = !particle.emit;
	}
}
