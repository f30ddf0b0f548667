// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of a hierarchy, with references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Copies what Unity serializes: public fields and [SerializeField] ones (for the engine's own
	// components, every field not marked [NonSerialized]). Arrays, lists and [Serializable] classes are
	// copied deeply; a reference to an object inside the copied hierarchy points to its copy.
	internal static class Cloner
	{
		/// <summary>
		/// Builds Instantiate's copy in two passes: CopyObjects first creates every GameObject,
		/// Transform and component of the tree and records each original-to-copy pair in map, and
		/// only then does CopyFields fill the components, so a reference into the tree, even to a
		/// later sibling, resolves to its copy. The root is then parented and placed, every copied
		/// object is registered, and RefreshActive sends Awake and OnEnable once the whole tree
		/// exists.
		/// </summary>
		internal static Object CloneHierarchy(GameObject srcGo, Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyObjects(srcGo, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			root.name = srcGo.name + "(Clone)";
			if (parent != null)
			{
				root.transform.parentRef = parent;
				parent.children.Add(root.transform);
			}
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
			else if (worldStays)
			{
				root.transform.position = srcGo.transform.position;
				root.transform.rotation = srcGo.transform.rotation;
			}
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) EngineHost.Register(t.gameObject);
			EngineHost.RefreshActive(root);
			return (Object)map[original];
		}

		static GameObject CopyObjects(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, true);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeSelfFlag = src.activeSelfFlag;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			RectTransform rs = st as RectTransform;
			if (rs != null) { RectTransform rd = dst.AddComponent<RectTransform>(); rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax; rd.pivot = rs.pivot; rd.sizeDelta = rs.sizeDelta; dt = rd; }
			map[st] = dt;
			dt.localPos = st.localPos; dt.localRot = st.localRot; dt.localScl = st.localScl;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n;
				if (c.GetType() == typeof(Transform) || c is Transform) continue;
				n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObjectRef = dst;
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)n).enabledFlag = b.enabledFlag;
				dst.components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CopyObjects(child.gameObject, map, pairs);
				cc.transform.parentRef = dt;
				dt.children.Add(cc.transform);
			}
			return dst;
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly && !engine) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
					if (!engine && !Serializable(f.FieldType)) continue;
					object v = CopyValue(f.GetValue(src), map, 0);
					// Serialization leaves no null string, array or list behind.
					if (v == null && !engine && (f.FieldType == typeof(string) || f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
						v = f.FieldType == typeof(string) ? "" : f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType);
					f.SetValue(dst, v);
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
			return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(t);
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || typeof(Delegate).IsAssignableFrom(t)) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			if (depth > 12) return v;
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) n.Add(CopyValue(o, map, depth + 1));
				return n;
			}
			if (t.IsValueType)
			{
				if (t.Namespace == "UnityEngine" || t.IsPrimitive) return v;
				object boxed = Activator.CreateInstance(t);
				CopyPlain(v, boxed, map, depth);
				return boxed;
			}
			if (!Serializable(t) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return v;
			object copy = Activator.CreateInstance(t, true);
			// Recording the copy lets two fields that share one object share one copy, whereas
			// Unity's serializer gives each field holding a plain [Serializable] class its own
			// copy.
			map[v] = copy;
			CopyPlain(v, copy, map, depth);
			return copy;
		}

		static void CopyPlain(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (f.IsPublic || IsEngineType(t) || f.GetCustomAttributes(typeof(SerializeField), true).Length > 0))
						f.SetValue(dst, CopyValue(f.GetValue(src), map, depth + 1));
		}
	}
}
