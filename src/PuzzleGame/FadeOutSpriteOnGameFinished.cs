/*
 * Fades the sprite's alpha once a GameFinishedEvent arrives through the Events hub: the handler
 * sets isPlaying, and Update then moves alpha by fadeRate per second while it stays set.
 */
using UnityEngine;

namespace PuzzleGame
{
	public class FadeOutSpriteOnGameFinished : MonoBehaviour
	{
		bool isPlaying = false;
		SpriteRenderer rend;
		bool fadeOut = true;
		float fadeRate = 2f;
		private void Awake()
		{
			Debug.Log("awake called");
			rend = GetComponent<SpriteRenderer>();
		}

		void Update()
		{
			if(isPlaying)
			{
				if(rend)
				{
					if(!fadeOut)
					{
						if(rend.color.a == 1f)
						{
							isPlaying = false;
						}
					}

					if(fadeOut)
					{
						if(rend.color.a == 0f)
						{
							isPlaying = false;
						}
					}

					Color col = rend.color;
					float a = col.a;

					if(fadeOut)
					{
						// At fadeRate 2 and 60 frames per second, each frame takes about 0.033 off
						// alpha, so a fade from 1 lasts half a second.
						a = a - (fadeRate * Time.deltaTime);
					}
					else
					{
						a = a + (fadeRate * Time.deltaTime);
					}

					rend.color = new Color(col.r, col.g, col.b, a);
					
				}
				else
				{
					// Without a SpriteRenderer the fade stops at once.
					isPlaying = false;
				}
			}
		}

		void OnGameFinished(GameFinishedEvent e)
		{
			Debug.Log ("recieving victory event");
			isPlaying = true;
		}

		void OnEnable()
		{
			Debug.Log("subscribed!");
			Events.instance.AddListener<GameFinishedEvent>(OnGameFinished);
		}

		void OnDisable()
		{
			Events.instance.RemoveListener<GameFinishedEvent>(OnGameFinished);
		}

	}
}
