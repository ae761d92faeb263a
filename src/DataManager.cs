using UnityEngine;
using System;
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
            var holyGrail = (T)Rebuild(NrbfDecoder.Decode(memStream), typeof(T));
            return holyGrail;
        }
        catch (Exception)
        {
            return default(T);
        }
    }

    // 保存データは読むだけで、組み立てるのは T とそのフィールドの型に限る
    static object Rebuild(object value, Type type)
    {
        if (value is PrimitiveTypeRecord primitive) return primitive.Value;
        if (value is ArrayRecord array) return array.GetArray(type);
        if (value is ClassRecord record)
        {
            if (!record.TypeNameMatches(type)) throw new SerializationException(record.TypeName.FullName);
            object obj = RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (record.HasMember(field.Name)) field.SetValue(obj, Rebuild(record.GetRawValue(field.Name), field.FieldType));
            }
            return obj;
        }
        return value;
    }
}
