/*
 * Runs a colour-picking rainbow game on a state machine. An ElementMessage call resets to
 * SetDefaults, which shuffles the colours into roundOrder and moves to PickRound. PickRound
 * dequeues the target colour, plays its pull animation and cycles a highlight over the unused
 * colours, making the lit one the selected colour. A click enters RoundOver, which compares the
 * selected colour with the current one by name: a hit marks the colour used and shows its bow
 * piece, while a miss starts over. The Play helpers all call DisableAE first, so only one
 * after-effect animation runs at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameBasics;
using System.Linq;
using System;

namespace rain
{
	[Serializable]
	public class ColorType
	{
		public string name;
		public AfterEffectAnimation magiElem;
		public Element ShineElem;
		public bool used;
		public GameObject bowColor;
		public Element flash;
		public SoundElement sndSel;
		public SoundElement sndCor;
		public Element corrParticle;
	}


	public class RainbowManager : MonoBehaviour
	{
		FiniteStateMachine<RainbowManager> state;
		int rainbowIdx = 0;
		public Queue<ColorType> roundOrder;
		public List<ColorType> rainbow = new List<ColorType> ();
		public List<GameObject> magiAnims;
		ColorType current, selected;
		public Element hide;
		public AfterEffectElement blankPull;
		public AfterEffectElement blankGood;
		public AfterEffectElement blankBad;
		public AfterEffectElement blankIdle;
		BoxCollider2D collider;
		/// <summary>
		/// Stays false until SetDefaults runs, so the state machine is not updated before the first
		/// ElementMessage.
		/// </summary>
		bool doStateUpdate = false;
		public Sequence end;
		public GameObject endGeo;
		public Sequence pullSeq, goodSeq, badSeq, idleSeq;
		public bool autoWin;

		void Start ()
		{
			state = new FiniteStateMachine<RainbowManager> (this);
			collider = GetComponent<BoxCollider2D> ();
			// Kept off until PickRound starts, so a click cannot enter RoundOver early.
			collider.enabled = false;
		}

		void OnDisable ()
		{
			// Moving to End closes the active state, which for PickRound clears its scheduled
			// actions.
			state.ChangeState (new End ());
		}

		void Update ()
		{
			if (doStateUpdate) {
				state.Update ();
			}
		}

		void ElementMessage ()
		{
			state.ChangeState (new SetDefaults ());
		}

		void OnMouseDown ()
		{
			state.ChangeState (new RoundOver ());
		}

		void PlayPull ()
		{
			DisableAE ();
			current.magiElem.gameObject.SetActive (true);
			blankPull.afterAffectAnim = current.magiElem;
			blankPull.Play ();
			pullSeq.Play ();
		}

		void PlayGood ()
		{
			DisableAE ();
			current.magiElem.gameObject.SetActive (true);
			blankGood.afterAffectAnim = current.magiElem;
			blankGood.Play ();
			goodSeq.Play ();
		}

		void PlayIdle ()
		{
			DisableAE ();
			current.magiElem.gameObject.SetActive (true);
			blankIdle.afterAffectAnim = current.magiElem;
			blankIdle.Play ();
			idleSeq.Play ();
		}

		void PlayBad ()
		{
			DisableAE ();
			current.magiElem.gameObject.SetActive (true);
			blankBad.afterAffectAnim = current.magiElem;
			blankBad.Play ();
			badSeq.Play ();
		}

		void DisableAE ()
		{
			foreach (var item in magiAnims) {
				item.SetActive (false);
			}
			blankBad.Stop ();
			blankGood.Stop ();
			blankPull.Stop ();
			blankIdle.Stop ();
		}

		public class SetDefaults : FSMState<RainbowManager>
		{
			public override void Init ()
			{
				foreach (var item in owner.rainbow) {
					item.used = false;
					item.bowColor.SetActive(false);
				}
				var shuffle = new List<ColorType> (owner.rainbow);
				shuffle.Shuffle ();
				owner.rainbowIdx = 0;
				owner.roundOrder = new Queue<ColorType> (shuffle);
				// An empty queue makes PickRound go straight to Victory.
				if (owner.autoWin) {
					owner.roundOrder.Clear ();
				}
				myMachnie.ChangeState (new PickRound ());
				owner.doStateUpdate = true;
			}
		}

		public class PickRound : FSMState<RainbowManager>
		{
			TimeCounter tc;

			public override void Init ()
			{
				if (owner.roundOrder.Count == 0) {
					myMachnie.ChangeState (new Victory ());
					return;
				}
				owner.current = owner.roundOrder.Dequeue ();
				tc = new TimeCounter ();
				owner.endGeo.SetActive (false);
				owner.PlayPull ();
				// The pull plays for 5.02 s and then switches to idle, while the highlight cycle
				// starts at 2 s, overlapping the pull.
				AddDelay (5.02f, () => {
					owner.PlayIdle ();
				});
				AddDelay (2f, () => {
					Cycle ();
				});
				owner.collider.enabled = true;

			}

			void Cycle ()
			{
				// With four unused colours, the highlights fire at offsets 1, 2, 3 and 4, and
				// Cycle is scheduled again at 4, so the loop repeats for as long as the state
				// lasts.
				float time = 1;
				foreach (var item in owner.rainbow) {
					var elem = item.ShineElem;
					// The values are copied to locals so that each closure keeps its own element,
					// colour and sound.
					var color = item;
					// Used colours are skipped, so colours already solved are not offered again.
					if(color.used) continue;
					var snd = item.sndSel;
					tc.AddActionReletive (time, () => {
						elem.Play ();
						owner.selected = color;
						snd.Play();
					});
					time++;
				}
				tc.AddActionReletive (time - 1, () => {
					Cycle ();
				});
			}

			public override void Close ()
			{
				// tc is null when Init went straight to Victory, leaving nothing to clear.
				if (tc == null)
					return;
				tc.Clear ();
				owner.hide.Play ();
			}
		}

		public class RoundOver : FSMState<RainbowManager>
		{
			public override void Init ()
			{
				owner.collider.enabled = false;
				// If the player clicks before any highlight, selected is null and the click counts
				// as a miss.
				if (owner.selected != null && owner.selected.name == owner.current.name) {
					AddDelay (2, () => {
						if (owner.rainbowIdx == owner.rainbow.Count - 1) {
							myMachnie.ChangeState (new Victory ());
						} else {
							myMachnie.ChangeState (new PickRound ());
						}
					});
					owner.PlayGood ();
					owner.current.used = true;
					owner.current.flash.Play ();
					owner.current.corrParticle.Play ();
					AddDelay (1, () => {
						owner.current.bowColor.SetActive (true);
					});


				} else {
					// A miss resets everything through SetDefaults: used flags, bow pieces and a
					// fresh shuffle.
					owner.PlayBad ();
					AddDelay (2, () => {
						myMachnie.ChangeState (new SetDefaults ());
					});
				}
			}
		}

		public class Victory : FSMState<RainbowManager>
		{
			public override void Init ()
			{
				// The bow pieces are hidden before endGeo and the end sequence are shown.
				foreach (var item in owner.rainbow) {
					item.bowColor.SetActive(false);
				}
				owner.endGeo.SetActive (true);
				owner.end.Play ();
				owner.DisableAE();

			}
		}

		public class End : FSMState<RainbowManager>
		{
			/// <summary>
			/// An empty state that parks the machine so no earlier state stays active.
			/// </summary>
			public override void Init ()
			{

			}
		}
	}
}
