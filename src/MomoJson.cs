/*
 * Maps between MiniJSON's loose object trees and typed objects by reflection over public fields.
 * Parse deserializes text and hands the resulting dictionary to ParseJSONObject, which fills
 * fields by name and recurses into ParseJSONObject or ParseJSONList for nested dictionaries and
 * lists. Stringify goes the other way and writes primitives, strings, lists, enums and field-based
 * objects as JSON text. IsValueType and IsListType decide the branch in each direction; strings
 * count as value types here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

public class MomoJson
{
    public MomoJson()
    {
    }
    public static T Parse<T>(string jsonString) 
    {
        // The top level of the JSON must be an object; a top-level array fails this cast.
        Dictionary<string, object> data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(jsonString);
        return ParseJSONObject<T>(data);
    }
    /// <summary>
    /// 타입과 입력 오브젝트를 받아서 오브젝트를 만들어 준다.
    /// </summary>
    public static object ParseJSONObject(Type type, object d)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)d;
        if (data == null)
        {
            return null;
        }
        // The target type needs a public parameterless constructor, or CreateInstance throws.
        object o = Activator.CreateInstance(type);
 
        FieldInfo[] fi = type.GetFields();
        foreach (FieldInfo info in fi)
        {
            // Fields with no matching key keep the defaults from the constructor; key matching is
            // case-sensitive.
            if (!data.ContainsKey(info.Name))
            {
                continue;
            }
            object value = data[info.Name];
            // Primitive and string fields are converted with Convert.ChangeType, so a boxed long 3
            // stored into an int field becomes int 3.
            if (IsValueType(info.FieldType))
            {
                info.SetValue(o, Convert.ChangeType(value, info.FieldType));
            }
            else if (value == null)
            {
                info.SetValue(o, null);
            }
            else if (value.GetType() == typeof(object) || value.GetType() == typeof(Dictionary<string, object>))
            {
                info.SetValue(o, Convert.ChangeType(ParseJSONObject(info.FieldType, value), info.FieldType));
            }
            else if (value.GetType() == typeof(List<object>))
            {
                info.SetValue(o, Convert.ChangeType(ParseJSONList(info.FieldType, value), info.FieldType));
            }
            else if (info.FieldType.BaseType == typeof(Enum))
            {
                info.SetValue(o, Convert.ChangeType(value, typeof(int)));
            }
        }
        return o;
    }
    /// <summary>
    /// 오브젝트를 입력하면 JSON 텍스트를 넘겨준다.
    /// 주의!! string 타입으로 넣은 항목은 " 가 붙는다.
    /// </summary>
    public static string Stringify(object obj)
    {
        // A null object or null field value is written as the JSON literal null.
        if (obj == null)
        {
            return "null";
        }
        Type type = obj.GetType();
        string result = string.Empty;
        // Booleans are lowercased to match JSON; other primitives use the invariant culture, so
        // 1.5 stays "1.5" whatever the device locale.
        if (type.IsPrimitive)
        {
            if (type == typeof(bool))
            {
                if (obj.ToString() == "True")
                {
                    result = "true";
                }
                else
                {
                    result = "false";
                }
            }
            else
            {
                result = Convert.ToString(obj, CultureInfo.InvariantCulture);
            }
        }
        else if (type == typeof(string))
        {
            // Backslashes are escaped first so the backslashes added by the later replacements are
            // not doubled; for example, a"b becomes "a\"b".
            result = '"' + obj.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + '"';
        }
        else if (IsListType(type))
        {
            result += "[";
            IList list = obj as IList;
            string[] inArr = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                inArr[i] = Stringify(list[i]);
            }
            result += string.Join(",", inArr);
            result += "]";
        }
        else if (type.BaseType == typeof(Enum))
        {
            // Enums are written as their integer value rather than their name.
            result = ((int)obj).ToString();
        }
        else
        {
            // Any other object becomes a JSON object of its public fields, in the order GetFields
            // returns them, with each value stringified recursively.
            result += "{";
            FieldInfo[] fi = type.GetFields();
            string[] outArr = new string[fi.Length];
            for (int i = 0; i < fi.Length; i++)
            {
                FieldInfo info = fi[i];
                string outStr = string.Empty;
                outStr += '"';
                outStr += info.Name;
                outStr += '"';
                outStr += ':';
                outStr += Stringify(info.GetValue(obj));
                outArr[i] = outStr;
            }
            result += string.Join(",", outArr);
            result += "}";
        }
        return result;
    }
    /// <summary>
    /// 입력 값으로 오브젝트를 넘겨준다.
    /// 입력은 Dictionary<string, object> 여야 할것이다.
    /// </summary>
    public static T ParseJSONObject<T>(object dict)
    {
        return (T)ParseJSONObject(typeof(T), dict);
    }
    /// <summary>
    /// 특정 타입이 Value Type 인지 검사한다.
    /// </summary>
    public static bool IsValueType(Type type)
    {
        // Enums, decimals and other non-primitive structs are not counted here, so they take the
        // other branches.
        if ((type.IsPrimitive || type == typeof(string)) || type == typeof(bool))
        {
            return (true);
        }
        return (false);
    }
    public static bool IsListType(Type type)
    {
        return typeof(IList).IsAssignableFrom(type);
    }
    /// <summary>
    /// 리스트 타입 리플렉션과 입력 값을 주면 거기에 + 해준다.
    /// 입력은 List<object>이다.
    /// </summary>
    public static IList ParseJSONList(Type type, object d)
    {
        if (d == null) return null;
        List<object> jsonList = (List<object>)d;
        // An array is filled through a List of its element type and copied at the end.
        Type eleType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        IList list = (IList)Activator.CreateInstance(type.IsArray ? typeof(List<>).MakeGenericType(eleType) : type);
        bool isValueType = IsValueType(eleType);
        if (isValueType)
        {
            foreach (object item in jsonList)
            {
                list.Add(Convert.ChangeType(item, eleType));
            }
        }
        else if (IsListType(eleType))
        {
            // Each element here must itself be a List<object>, or the foreach cast throws.
            foreach (List<object> item in jsonList)
            {
                list.Add(ParseJSONList(eleType, item));
            }
        }
        else
        {
            // Each element must be a Dictionary<string, object>, or the foreach cast throws.
            foreach (Dictionary<string, object> item in jsonList)
			{
                list.Add(ParseJSONObject(eleType, item));
            }
        }
        if (type.IsArray)
        {
            Array array = Array.CreateInstance(eleType, list.Count);
            list.CopyTo(array, 0);
            return array;
        }
        return list;
    }
    /// <summary>
    /// 특정 타입 리스트로 넘겨준다. 
    /// 입력은 List<object> 형변환이 가능함.
    /// </summary>
    public static List<T> ParseJSONList<T>(object json)  
    {
        // Unlike the non-generic overload, this handles only flat lists of value types or objects,
        // not nested lists.
        if (json == null) return null;
        List<object> jsonList = (List<object>)json;
        List<T> list = new List<T>();
        bool isValueType = IsValueType(typeof(T));
        if (isValueType)
        {
            foreach (object item in jsonList)
            {
                list.Add((T)Convert.ChangeType(item, typeof(T)));
            }
        }
        else
        {
			foreach (Dictionary<string, object> item in jsonList)
            {
                list.Add(ParseJSONObject<T>(item));
            }
        }
        return list;
    }
}
