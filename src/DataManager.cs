/*
 * Stores objects in PlayerPrefs as Base64 text. Save writes them with BinaryFormatter. Load
 * decodes the bytes into NRBF records with NrbfDecoder, and Rebuild assembles them into T. Rebuild
 * walks the record graph recursively and caches each built object per record, so repeated
 * references and cycles map to one instance. Types come only from T, its field types and the types
 * ISerializable constructors ask for. An abstract member type is replaced by the recorded type
 * when that type is assignable to it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Formats.Nrbf;

public class DataManager : MonoBehaviour
{
    public DataManager()
    {
    }

    /// <summary>
    /// PlayerPrefsにデータを保存する
    /// </summary>
    /// <param name="prefKey">保存先のキー</param>
    /// <param name="obj">保存データ(値型or参照型)</param>
    /// <typeparam name="T">保存データの型</typeparam>
    /// <returns>成功:true 失敗:false</returns>
    public static bool Save<T>(string prefKey, T obj)
    {
        var memStream = new MemoryStream();
        var binFormatter = new BinaryFormatter();
        binFormatter.Serialize(memStream, obj);
        var base64 = Convert.ToBase64String(memStream.ToArray());

        try
        {
            // Only a PlayerPrefsException becomes false; serialization runs before the try, so its
            // exceptions reach the caller.
            PlayerPrefs.SetString(prefKey, base64);
        }
        catch (PlayerPrefsException)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// PlayerPrefsからデータを読み込む
    /// </summary>
    /// <param name="prefKey">保存時に入力したキー</param>
    /// <typeparam name="T">再生されるオブジェクトの型</typeparam>
    /// <returns>
    /// 再生に成功 すればオブジェクト
    /// 再生に失敗 すればdefault(T)
    /// (値型の場合は0やfalseなど、参照型はnull_
    /// </returns>
    public static T Load<T>(string prefKey)
    {
        // 該当データがなければすぐ終了
        if (!PlayerPrefs.HasKey(prefKey)) return default(T);

        try
        {
            var retrieveString = PlayerPrefs.GetString(prefKey);
            var memStream = new MemoryStream(Convert.FromBase64String(retrieveString));
            var holyGrail = (T)Rebuild(NrbfDecoder.Decode(memStream), typeof(T), new Dictionary<SerializationRecord, object>());
            return holyGrail;
        }
        catch (Exception)
        {
            return default(T);
        }
    }

    // 保存データは読むだけで、組み立てるのは T と、そのフィールドや T 自身の読み込みが求める型に限る
    static object Rebuild(object value, Type type, Dictionary<SerializationRecord, object> built)
    {
        // Primitive records yield their value, and values that are not records, such as items from
        // GetArray, pass through unchanged.
        if (value is PrimitiveTypeRecord primitive) return primitive.Value;
        if (!(value is SerializationRecord record)) return value;
        // Checking the cache first returns the same object when a record is met again, which keeps
        // cycles from recursing forever.
        if (built.TryGetValue(record, out object done)) return done;
        if (record is ArrayRecord array)
        {
            Array items = array.GetArray(type);
            // Arrays of primitives come back ready to use; only arrays of records need each
            // element rebuilt with the element type.
            if (!(items is SerializationRecord[])) return built[record] = items;
            Array made = Array.CreateInstance(type.GetElementType(), items.Length);
            // Cached before the elements are filled, so an element that refers back to the array
            // gets this instance.
            built[record] = made;
            for (int i = 0; i < items.Length; i++) made.SetValue(Rebuild(items.GetValue(i), type.GetElementType(), built), i);
            return made;
        }
        var classRecord = (ClassRecord)record;
        // インターフェースや抽象型のメンバーには、それを実装するデータの型を使う
        if (type.IsAbstract && Type.GetType(record.TypeName.AssemblyQualifiedName) is Type named && type.IsAssignableFrom(named)) type = named;
        // A record whose type name does not match the target type throws, and Load turns that into
        // default(T).
        if (!record.TypeNameMatches(type)) throw new SerializationException(record.TypeName.FullName);
        if (typeof(ISerializable).IsAssignableFrom(type))
        {
            var info = new SerializationInfo(type, new RecordConverter(built));
            foreach (string name in classRecord.MemberNames) info.AddValue(name, classRecord.GetRawValue(name));
            // Calls the (SerializationInfo, StreamingContext) constructor, public or not; members
            // stay raw until the constructor reads them through RecordConverter.
            object made = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { info, new StreamingContext() }, null);
            built[record] = made;
            (made as IDeserializationCallback)?.OnDeserialization(null);
            return made;
        }
        // Other types are created without running a constructor and cached, then filled field by
        // field, with each field's declared type driving the rebuild of its value.
        object obj = RuntimeHelpers.GetUninitializedObject(type);
        built[record] = obj;
        foreach (FieldInfo field in FormatterServices.GetSerializableMembers(type))
        {
            field.SetValue(obj, Rebuild(classRecord.GetRawValue(field.Name), field.FieldType, built));
        }
        return obj;
    }

    // ISerializable の型が読み込みで求めた型で、そのメンバーを組み立てる
    class RecordConverter : FormatterConverter, IFormatterConverter
    {
        readonly Dictionary<SerializationRecord, object> built;

        public RecordConverter(Dictionary<SerializationRecord, object> built)
        {
            this.built = built;
        }

        /// <summary>
        /// Records go through Rebuild with the shared cache, so references inside ISerializable
        /// members stay linked; plain values use the base FormatterConverter.
        /// </summary>
        object IFormatterConverter.Convert(object value, Type type)
        {
            return value is SerializationRecord ? Rebuild(value, type, built) : Convert(value, type);
        }
    }
}
