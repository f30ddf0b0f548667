/*
 * Base types for asset bundle loads that can be yielded from a coroutine. Each MoveNext asks
 * IsDone, so the coroutine keeps resuming every frame until the subclass reports completion.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UObject = UnityEngine.Object;

namespace AssetBundles {
	public abstract class AssetBundleLoadOperation : IEnumerator {
		/// <summary>
		/// Null means each step of the coroutine simply waits one frame.
		/// </summary>
		public object Current {
			get {
				return null;
			}
		}

		public bool MoveNext() {
			return !IsDone();
		}

        public void Reset() {
        }

        abstract public bool Update();

		abstract public bool IsDone();
	}

    public abstract class AssetBundleLoadAssetOperation:AssetBundleLoadOperation {
        abstract public T GetAsset<T>() where T : UObject;
        abstract public bool IsError ();
        public bool dontLoatIntoMemory;
    }
}
