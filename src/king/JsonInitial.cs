/*
 * Starts the promo list download when the scene starts and ignores the parsed result.
 */
using UnityEngine;
using TMPro;
using MiniJSON;
using UnityEngine.Networking;
using UniRx;

namespace king
{
	public class JsonInitial : MonoBehaviour
	{
		void Start ()
		{
			JsonPersistance.BeginJsonDownload (cd => {

			});
		}
	}
}
