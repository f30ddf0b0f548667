/// <summary>
/// The kind of a RigidBodyReact body; two bodies of one kind ignore each other when type
/// sensitive. Scenes number the kinds: their names are not known.
/// </summary>
public enum RigidReactType
{
}
