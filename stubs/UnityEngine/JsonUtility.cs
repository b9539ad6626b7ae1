// Stand-in for UnityEngine's JsonUtility, on Newtonsoft.Json with Unity's field rules (Unity engine, not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializer s_Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            Error = (s, e) => e.ErrorContext.Handled = true,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            FloatParseHandling = FloatParseHandling.Double,
        });

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // Unlike Unity, which throws an ArgumentException for a UnityEngine.Object that is
            // neither a MonoBehaviour nor a ScriptableObject, this stub writes the fields of any
            // object it is given.
            Walk(obj, 0, true);
            var sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                s_Serializer.Serialize(w, obj);
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            // Unity also rejects abstract types with this same ArgumentException, but this stub
            // checks only for UnityEngine.Object, so an abstract type or interface gets past here
            // and fails in Create instead.
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Create(type);
            Populate(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (!string.IsNullOrEmpty(json)) Populate(json, objectToOverwrite);
        }

        static void Populate(string json, object obj)
        {
            JToken tok;
            try { tok = JToken.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            if (!(tok is JObject jo)) throw new ArgumentException("JSON must represent an object type.");
            s_Serializer.Populate(jo.CreateReader(), obj);
            Walk(obj, 0, false);
        }

        internal static object Create(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
        static readonly Dictionary<Type, bool> s_TypeOk = new Dictionary<Type, bool>();
        internal static bool IsSerializableType(Type t, bool element = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            var et = ElementType(t);
            if (et != null) return !element && IsSerializableType(et, true);
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsPointer) return false;
            lock (s_TypeOk)
                if (!s_TypeOk.TryGetValue(t, out var ok))
                    s_TypeOk[t] = ok = t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") || t.Namespace == "UnityEngine" && t.IsValueType;
            return s_TypeOk[t];
        }
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        // Public fields and [SerializeField] private ones of the type and its bases, when their type is serializable.
        internal static FieldInfo[] Fields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var fs)) return fs;
                var l = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType)
                    l.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializableType(f.FieldType)));
                return s_Fields[type] = l.ToArray();
            }
        }

        /// <summary>A new script's serialized fields as Unity's serializer leaves them: no null string, array, list or nested class.</summary>
        internal static void FillSerialized(object obj, int depth = 0)
        {
            for (var t = obj.GetType(); depth < 7 && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    bool nested = !ft.IsArray && !IsList(ft) && IsSerializableType(ft) && !ft.IsPrimitive && !ft.IsEnum && !ft.IsValueType && ft != typeof(string);
                    var v = f.GetValue(obj);
                    if (v == null)
                    {
                        v = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : IsList(ft) || nested ? Create(ft) : null;
                        if (v != null) f.SetValue(obj, v);
                    }
                    if (nested && v != null) FillSerialized(v, depth + 1);
                }
        }

        // Before writing: OnBeforeSerialize. After reading: missing arrays, lists and nested classes become empty ones, then OnAfterDeserialize.
        static void Walk(object obj, int depth, bool before)
        {
            if (obj == null || depth > 10) return;
            if (before && obj is ISerializationCallbackReceiver r0) r0.OnBeforeSerialize();
            var t = obj.GetType();
            if (t.IsPrimitive || t.IsEnum || obj is string) return;
            foreach (var f in Fields(t))
            {
                var ft = f.FieldType; var v = f.GetValue(obj);
                if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string)) continue;
                if (v == null && !before) { v = ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Create(ft); f.SetValue(obj, v); }
                if (v is IList list) { if (!ElementType(ft).IsPrimitive) foreach (var e in list) Walk(e, depth + 1, before); }
                else if (v != null) { Walk(v, depth + 1, before); if (ft.IsValueType) f.SetValue(obj, v); }
            }
            if (!before && obj is ISerializationCallbackReceiver r1) r1.OnAfterDeserialize();
        }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || IsList(t) || Nullable.GetUnderlyingType(t) != null) return base.CreateContract(t);
                var c = CreateObjectContract(t);
                c.DefaultCreator = () => Create(t);
                c.DefaultCreatorNonPublic = false;
                return c;
            }
            protected override List<MemberInfo> GetSerializableMembers(Type t) => Fields(t).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                var f = (FieldInfo)member;
                p.Readable = p.Writable = true;
                p.ValueProvider = new NullFill(f);
                return p;
            }
        }

        // Unity writes "" for a null string, [] for a null array and a blank object for a null nested class.
        sealed class NullFill : IValueProvider
        {
            readonly FieldInfo m_Field;
            public NullFill(FieldInfo f) { m_Field = f; }
            public void SetValue(object target, object value) => m_Field.SetValue(target, value);
            public object GetValue(object target)
            {
                var v = m_Field.GetValue(target); var t = m_Field.FieldType;
                if (v != null) return v;
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                return t == m_Field.DeclaringType ? null : Create(t);
            }
        }
    }
}
