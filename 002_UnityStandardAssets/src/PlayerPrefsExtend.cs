/*
 * Stores the public fields of any object in CryptoPrefs, one key per field named prefix + "." +
 * field name, and rebuilds a new instance from those keys. Tesss round-trips a User through both
 * calls and logs three of its fields.
 */
using System;
using UnityEngine;

public static class PlayerPrefsExtend {
    /// <summary>
    /// UnityEngine.PlayerPrefs 只能保存 int , float , string类型 现在开始扩展对应自定义的数据结构的储存方式
    /// </summary>
    /// <param name="name">储存时的前缀名称 这只是一个标识 标识取出这段数据的名称 取得时需要一样的名称</param>
    /// <param name="o">数据</param>
    public static void Save(string name, object o) {
        var fs = o.GetType().GetFields();

        for (int i = 0; i < fs.Length; i++) {
            var k = name + "." + fs[i].Name;
            // Dispatches on the CLR type name. Fields of other types are neither saved nor loaded,
            // so they keep their defaults after GetValue. Int64 values go through Convert.ToInt32,
            // which throws for values outside the int range.
            switch (fs[i].FieldType.Name) {
                case "String":
                    // Convert.ToString turns a null field into an empty string.
                    CryptoPrefs.SetString(k, Convert.ToString(fs[i].GetValue(o)));
                    break;
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    CryptoPrefs.SetInt(k, Convert.ToInt32(fs[i].GetValue(o)));
                    break;
                case "Float":
                case "Single":
                    CryptoPrefs.SetFloat(k, (float)fs[i].GetValue(o));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 得到 自定义数据类型的fields值
    /// </summary>
    /// <typeparam name="T">自定义数据类型</typeparam>
    /// <param name="name">储存时的名称</param>
    /// <returns></returns>
    public static T GetValue<T>(string name) where T : new() {
        // Needs a parameterless constructor. Keys that were never saved read back as "", 0 or 0f.
        var o = new T();
        var fs = o.GetType().GetFields();

        for (int i = 0; i < fs.Length; i++) {
            var k = name + "." + fs[i].Name;

            // Uses the same type-name dispatch as Save, so a field is read back only if Save could
            // have written it.
            switch (fs[i].FieldType.Name) {
                case "String":
                    fs[i].SetValue(o, CryptoPrefs.GetString(k, ""));
                    break;
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    fs[i].SetValue(o, CryptoPrefs.GetInt(k, 0));
                    break;
                case "Float":
                case "Single":
                    fs[i].SetValue(o, CryptoPrefs.GetFloat(k, 0.0f));
                    break;
                default:
                    break;
            }
        }
        return o;
    }
}

public class User {
    public string Name;
    public int Age;
    public string Describe;
    public string dse;
    public string text;
}

/// <summary>
/// PlayerPrefs 扩展测试用例
/// </summary>
public class Tesss : MonoBehaviour {

    void Start() {
        User user = new User { Name = "哈哈哈", Age = 122, Describe = "test ", dse = "text", text = "text" };

        // Writes keys such as user.Name and user.Age. Age takes the int branch, and the other four
        // fields take the string branch.
        PlayerPrefsExtend.Save("user", user);

        user = null;

        user = PlayerPrefsExtend.GetValue<User>("user");
        Debug.Log("user name: " + user.Name);
        Debug.Log("user Age: " + user.Age);
        Debug.Log("user Describe: " + user.Describe);
    }
}
