// Stand-in for the Unity engine (UnityEngine core module): prefab assets and Instantiate.
// A prefab named N is read from the description N.json in its bundle folder (a tree of objects with their
// components and the inspector values the game needs), or, without one, built from the MonoBehaviour type named N.
// Either way every serialized reference field left unset gets a blank placeholder, as missing art does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Prefabs
    {
        internal static bool BuildingAsset;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Type FindType(string name)
        {
            Type t;
            if (s_Types.TryGetValue(name, out t)) return t;
            var asms = new List<Assembly>();
            try { asms.Add(Assembly.Load("Assembly-CSharp")); } catch (Exception) { }
            asms.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            foreach (var n in new[] { name, "UnityEngine." + name, "UnityEngine.UI." + name, "UnityEngine.EventSystems." + name })
                foreach (var a in asms)
                    if ((t = a.GetType(n)) != null) return s_Types[name] = t;
            return s_Types[name] = null;
        }

        static bool IsStub(Type t) { return t.Assembly == typeof(Prefabs).Assembly; }

        // Loading a prefab asset --------------------------------------------------------------------------------
        internal static GameObject Load(string folder, string name)
        {
            var file = folder == null ? null : Path.Combine(folder, name + ".json");
            if (file != null && File.Exists(file)) return Build(JObject.Parse(File.ReadAllText(file)), true);
            var type = FindType(name);
            if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) return null;
            return Build(new JObject { ["name"] = name, ["components"] = new JArray(new JObject { ["type"] = name }) }, true);
        }

        // Builds a scene object (the start program's scene singletons) from the same kind of description.
        public static GameObject Spawn(string json, Transform parent = null)
        {
            var asset = Build(JObject.Parse(json), true);
            var go = (GameObject)Clone(asset, parent, false);
            go.name = asset.name;
            return go;
        }

        static GameObject Build(JObject desc, bool asset)
        {
            bool was = BuildingAsset;
            BuildingAsset = asset;
            try
            {
                var pending = new List<Action>();
                var root = BuildNode(desc, null, pending, null);
                foreach (var p in pending) p();
                foreach (var t in root.transform.SelfAndDescendants().ToList())
                    foreach (var c in t.gameObject.m_Components.ToArray()) Fill(c, 0, new HashSet<Type>());
                return root;
            }
            finally { BuildingAsset = was; }
        }

        static GameObject BuildNode(JObject d, Transform parent, List<Action> pending, GameObject root)
        {
            var go = new GameObject((string)d["name"] ?? "GameObject");
            if (root == null) root = go;
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            if (d["active"] != null) go.m_ActiveSelf = (bool)d["active"];
            foreach (JObject cd in (d["components"] as JArray) ?? new JArray())
            {
                var type = FindType((string)cd["type"]);
                if (type == null) { Debug.LogError("Prefab description names an unknown component type: " + cd["type"]); continue; }
                var comp = go.GetComponent(type) is Transform tr && typeof(Transform).IsAssignableFrom(type) ? tr : go.AddComponent(type);
                foreach (var p in cd.Properties())
                    if (p.Name != "type") { var prop = p; var r = root; pending.Add(() => SetMember(comp, prop.Name, prop.Value, r)); }
            }
            foreach (JObject cd in (d["children"] as JArray) ?? new JArray()) BuildNode(cd, go.transform, pending, root);
            return go;
        }

        static void SetMember(object target, string member, JToken value, GameObject root)
        {
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(member, Inst);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root, target)); return; }
                var p = t.GetProperty(member, Inst);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root, target)); return; }
            }
            Debug.LogError("Prefab description sets an unknown member " + target.GetType().Name + "." + member);
        }

        // "." is the prefab root, "./x" is x under the object that holds the component, "x" is x under the root.
        internal static GameObject At(GameObject root, string path, object owner = null)
        {
            if (path == "." || path == "") return root;
            var from = path.StartsWith("./") && owner is Component oc ? oc.transform : root.transform;
            var t = path == "./" ? from : from.Find(path.StartsWith("./") ? path.Substring(2) : path);
            if (t == null) Debug.LogError("Prefab description names a missing object: " + root.name + "/" + path);
            return t == null ? null : t.gameObject;
        }

        static object Convert(JToken v, Type type, GameObject root, object owner)
        {
            if (v == null || v.Type == JTokenType.Null) return null;
            if (type == typeof(Vector2)) return new Vector2((float)v[0], (float)v[1]);
            if (type == typeof(Vector3)) return new Vector3((float)v[0], (float)v[1], v.Count() > 2 ? (float)v[2] : 0);
            if (type == typeof(Vector4)) return new Vector4((float)v[0], (float)v[1], (float)v[2], (float)v[3]);
            if (type == typeof(Color)) return new Color((float)v[0], (float)v[1], (float)v[2], v.Count() > 3 ? (float)v[3] : 1);
            if (type == typeof(Rect)) return new Rect((float)v[0], (float)v[1], (float)v[2], (float)v[3]);
            if (type.IsEnum) return v.Type == JTokenType.String ? Enum.Parse(type, (string)v) : Enum.ToObject(type, (int)v);
            if (type.IsPrimitive || type == typeof(string)) return v.ToObject(type);
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                var ev = (UnityEventBase)Activator.CreateInstance(type);
                foreach (var call in v) ev.AddPersistent((string)call, root, owner);
                return ev;
            }
            if (type.IsArray)
            {
                var et = type.GetElementType();
                var arr = Array.CreateInstance(et, v.Count());
                int i = 0;
                foreach (var e in v) arr.SetValue(Convert(e, et, root, owner), i++);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in v) list.Add(Convert(e, type.GetGenericArguments()[0], root, owner));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (v.Type == JTokenType.Object)
                {
                    var o = (Object)Activator.CreateInstance(type, true);
                    foreach (var p in ((JObject)v).Properties()) SetMember(o, p.Name, p.Value, root);
                    return o;
                }
                string s = (string)v;
                if (type == typeof(GameObject)) return At(root, s, owner);
                if (typeof(Component).IsAssignableFrom(type)) { var go = At(root, s, owner); return go == null ? null : go.GetComponent(type); }
                return Blank.Make(type, s);
            }
            if (v.Type == JTokenType.Object)
            {
                var o = Activator.CreateInstance(type, true);
                foreach (var p in ((JObject)v).Properties()) SetMember(o, p.Name, p.Value, root);
                return o;
            }
            return v.ToObject(type);
        }

        // Unity's serializer leaves no string, array or nested class null; unset references get blank placeholders.
        static void Fill(Component c, int depth, HashSet<Type> chain)
        {
            if (IsStub(c.GetType())) return;
            chain = new HashSet<Type>(chain) { c.GetType() };
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Inst))
                {
                    if (!JsonUtility.IsSerializableField(f) || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (!typeof(Object).IsAssignableFrom(ft)) { f.SetValue(c, JsonUtility.DefaultFor(ft)); continue; }
                    // References marked HideInInspector, and those more than four placeholders
                    // deep, are left null, as an unassigned reference is in Unity.
                    if (f.GetCustomAttribute<HideInInspector>() != null || depth > 4) continue;
                    // Each placeholder GameObject, Transform or component is put on a new child
                    // object named after the field. A built prefab therefore has children that the
                    // same prefab in Unity would not have, where an unassigned reference simply
                    // stays null.
                    if (ft == typeof(GameObject)) f.SetValue(c, Child(c, f.Name).gameObject);
                    else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(c, Child(c, f.Name));
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        var ct = Concrete(ft);
                        // An abstract component type with no mapping, or a type already being
                        // filled higher up this chain, stays null so that the filling cannot
                        // recurse without end.
                        if (ct == null || chain.Contains(ct)) continue;
                        var pc = Child(c, f.Name).gameObject.AddComponent(ct);
                        // Placeholder graphics are kept out of raycasts so that they never take a
                        // click meant for the real UI.
                        if (pc is UI.Graphic g) g.raycastTarget = false;
                        f.SetValue(c, pc);
                        Fill(pc, depth + 1, chain);
                    }
                    else f.SetValue(c, Blank.Make(ft, f.Name));
                }
        }
        static Transform Child(Component c, string name)
        {
            var go = new GameObject(name);
            go.transform.m_Parent = c.transform;
            c.transform.m_Children.Add(go.transform);
            return go.transform;
        }
        static Type Concrete(Type t)
        {
            if (t == typeof(UI.Graphic) || t == typeof(UI.MaskableGraphic)) return typeof(UI.Image);
            if (t == typeof(UI.Selectable)) return typeof(UI.Button);
            if (t.IsAbstract || t.IsInterface || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            return t;
        }

        // Instantiate -----------------------------------------------------------------------------------------------
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            // An asset that is neither a GameObject nor a component, such as a material, is cloned
            // here as a new blank instance that keeps only the name. Unity's Instantiate also
            // copies its serialized data.
            if (src == null) { var copy = (Object)Activator.CreateInstance(original.GetType(), true); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>();
            bool was = BuildingAsset;
            BuildingAsset = false;
            GameObject root;
            try { root = CloneNode(src, null, map); }
            finally { BuildingAsset = was; }
            root.name = src.name + "(Clone)";
            foreach (var p in map.ToList()) if (p.Key is Component a) CopyFields(a, (Component)p.Value, map);
            if (parent != null)
            {
                var world = src.transform.position;
                root.transform.m_Parent = parent;
                parent.m_Children.Add(root.transform);
                if (worldPositionStays) root.transform.position = world;
            }
            foreach (var t in root.transform.SelfAndDescendants().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.m_Components.ToArray()) StandInEngine.Awaken(c);
            return map[original];
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            foreach (var c in src.m_Components)
                if (!(c is Transform) && !c.m_Destroyed) map[c] = go.Attach(c.GetType());
            foreach (var child in src.transform.m_Children.ToList()) CloneNode(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t == typeof(MonoBehaviour) ? new FieldInfo[0] : t.GetFields(Inst))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral) continue;
                    if (t == typeof(Behaviour) ? f.Name != "m_Enabled" : !(IsStub(t) || JsonUtility.IsSerializableField(f))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is UnityEventBase ev) return ev.CloneRemapped(x => (Object)Remap(x, map));
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(Remap(e, map));
                return list;
            }
            if (t.GetCustomAttribute<SerializableAttribute>() != null && !(t.Namespace ?? "").StartsWith("System"))
            {
                var copy = Activator.CreateInstance(t, true);
                for (var ty = t; ty != null && ty != typeof(object); ty = ty.BaseType)
                    foreach (var f in ty.GetFields(Inst))
                        if (JsonUtility.IsSerializableField(f)) f.SetValue(copy, Remap(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }
}
