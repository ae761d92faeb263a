using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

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

        var binFormatter = new BinaryFormatter();
        var retrieveString = PlayerPrefs.GetString(prefKey);
        var memStream = new MemoryStream(Convert.FromBase64String(retrieveString));
        var holyGrail = (T)binFormatter.Deserialize(memStream);
        return holyGrail;
    }
}
