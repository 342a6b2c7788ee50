/*
 * A small JSON value tree in which each node carries a type tag plus parallel keys and values
 * arrays for objects, a values array for arrays, and scalar fields for numbers, strings and
 * booleans. Static factories build nodes, _set and _push grow them in place and return the node
 * for chaining, and _get reads them back. fromString hands parsing to JSONParse. toString gives a
 * loose, unquoted debug form, while stringify gives JSON text with encoded strings and
 * invariant-culture numbers. test logs both forms for a sample document.
 */
using System;
using UnityEngine;


[System.Serializable]
public partial class json
{
    /// <summary>
    /// The tag decides which of the other fields are meaningful and drives the switch in both
    /// toString and stringify.
    /// </summary>
    public jsonType type;
    /// <summary>
    /// For objects keys[i] names values[i], so the two arrays must keep the same length and order;
    /// array nodes leave keys null.
    /// </summary>
    public string[] keys;
    public json[] values;
    public double number_value;
    public string string_value;
    public bool boolean_value;


    /// <summary>
    /// A bare node is _undefined with an empty string_value; keys and values stay null until a
    /// factory such as _array or _object fills them.
    /// </summary>
    public json()
    {
        type = jsonType._undefined;
        string_value = string.Empty;
    }


    /// <summary>
    /// The offending value's debug text is appended to the message, and the method always throws,
    /// so no caller continues past a call to it.
    /// </summary>
    private static void error(json value, string msg)
    {
        if (value != null)
        {
            msg += "\n" + value.toString();
        }
        throw new Exception("json error -- " + msg);
    }

    //* class methods

    public static json fromString(string s)
    {
        return JSONParse.Parse(s);
    }

    /// <summary>
    /// Debug form: strings and keys are printed without quotes, and keys are followed by ": ", so
    /// {"foo":"bar"} prints as {foo: bar}.
    /// </summary>
    public virtual string toString()
    {
        string result = null;
        int i = default(int);

        switch (type)
        {
            case jsonType._string:
            case jsonType._undefined:
            case jsonType._null:
            case jsonType._boolean:
                // For these tags string_value already holds the printed word ("null", "true",
                // "false", "undefined"), set by the factories.
                result = string_value;
                break;
            case jsonType._array:
                result = "[";
                for (i = 0; i < values.Length; i++)
                    result += (i != 0 ? "," + values[i].toString() : values[i].toString());
                result += "]";
                break;
            case jsonType._object:
                result = "{";
                for (i = 0; i < values.Length; i++)
                    result += (i != 0 ? "," + keys[i] + ": " + values[i].toString()
                           : keys[i] + ": " + values[i].toString());
                result += "}";
                break;
            case jsonType._number:
                // Appending to a null string yields the number's default ToString, which follows
                // the current culture, unlike stringify.
                result += number_value;
                break;
        }
        return result;
    }

    /// <summary>
    /// Walks the tree like toString, but quotes strings and keys after passing them through
    /// json_encode.
    /// </summary>
    public virtual string stringify()
    {
        string result = string.Empty;
        int i = default(int);

        switch (type)
        {
            case jsonType._string:
                result += "\"" + json_encode(string_value) + "\"";
                break;
            case jsonType._undefined:
            case jsonType._null:
            case jsonType._boolean:
                result = string_value;
                break;
            case jsonType._array:
                result = "[";
                for (i = 0; i < values.Length; i++)
                    result += (i != 0 ? "," + values[i].stringify() : values[i].stringify());
                result += "]";
                break;
            case jsonType._object:
                result = "{";
                for (i = 0; i < values.Length; i++)
                {
                    result += (i > 0 ? "," : string.Empty);
                    result += "\"" + json_encode(keys[i]) + "\":" + values[i].stringify();
                }
                result += "}";
                break;
            case jsonType._number:
                // Invariant culture keeps a decimal point, so 1.5 prints as 1.5 even where the
                // locale would use 1,5.
                result += number_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                break;
        }
        return result;
    }


    /// <summary>
    /// The tag stays _undefined from the constructor; _get(string) returns one of these for a
    /// missing key, so callers can check type instead of catching.
    /// </summary>
    public static json _undefined()
    {
        var instance = new json();
        instance.string_value = "undefined";
        instance.boolean_value = false;
        return instance;
    }

    //* array constructor and methods

    public static json _array()
    {
        var instance = new json();
        instance.type = jsonType._array;
        instance.values = new json[0];
        return instance;
    }

	/// <summary>
	/// Wraps the current values in a UnityScript Array, pushes, and converts back to json[], so
	/// values is replaced by an array one element longer; returning this allows chains like the one
	/// in test.
	/// </summary>
	public virtual json _push(json val)
	{
		UnityScript.Lang.Array valueList = new UnityScript.Lang.Array( values );
		valueList.push( val ); 
		values = (json[]) valueList.ToBuiltin(typeof(json));
		return this;
	}

	public virtual json _push(double d)
	{
		return _push(_number(d));
	}

	public virtual json _push(string s)
	{
		return _push(_string(s));
	}


    //* object constructor and methods

    public static json _object()
    {
        var instance = new json();
        instance.type = jsonType._object;
        instance.keys = new string[0];
        instance.values = new json[0];
        return instance;
    }

    /// <summary>
    /// A linear search replaces the value of an existing key in place, which keeps keys unique;
    /// otherwise key and value are appended together so their indices stay paired. Example: on
    /// {"a":1}, _set("a",2) gives {"a":2}, then _set("b",3) gives keys [a,b]. Any non-object throws
    /// via error.
    /// </summary>
    public virtual json _set(string key, json value)
    {
        if (type == jsonType._object)
        {
            //* overwrite
            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i] == key)
                {
                    values[i] = value; return this;
                }
            }
            //* push
            UnityScript.Lang.Array keyList = new UnityScript.Lang.Array( keys );
            UnityScript.Lang.Array valueList = new UnityScript.Lang.Array( values );
            keyList.push( key );
            valueList.push( value ); 
            keys = (string[]) keyList.ToBuiltin(typeof(string));
            values = (json[]) valueList.ToBuiltin(typeof(json));
        }
        else error(this, "_set called on non-object");
        return this;
    }

	public virtual json _set(string key, double d)
	{
		return _set(key, _number(d));
	}

	public virtual json _set(string key, string s)
	{
		return _set(key, _string(s));
	}

    /// <summary>
    /// Both a missing key and a non-object node return a new _undefined node instead of throwing,
    /// unlike the index overload.
    /// </summary>
    public virtual json _get(string key)
    {
        if (type == jsonType._object)
        {
            for (int i = 0; i < keys.Length; i++)
                if (keys[i] == key)
                    return values[i];
        }
        return _undefined();
    }

    /// <summary>
    /// A non-array node or an index at or beyond Length throws through error.
    /// </summary>
    public virtual json _get(int index)
    {
        if (type == jsonType._array)
        {
            if (index < values.Length)
                return values[index];
            else error(this, "index out of bounds: " + index);
        }
        else error(this, "not an array");
        return _undefined();
    }


    //* other constructors

    public static json _null()
    {
        var instance = new json();
        instance.string_value = "null";
        instance.boolean_value = false;
        instance.type = jsonType._null;
        return instance;
    }

    /// <summary>
    /// string_value and number_value are filled too, so printing gives true or false and numeric
    /// use gives 1 or 0.
    /// </summary>
    public static json _boolean(bool b)
    {
        var instance = new json();
        instance.type = jsonType._boolean;
        instance.boolean_value = b;
        instance.string_value = (b ? "true" : "false");
        instance.number_value = (b ? 1 : 0);
        return instance;
    }

    public static json _true()
    {
        return _boolean(true);
    }

    public static json _false()
    {
        return _boolean(false);
    }

    public static json _string(string s)
    {
        var instance = new json();
        instance.type = jsonType._string;
        instance.string_value = s;
        return instance;
    }

    public static json _number(double d)
    {
        var instance = new json();
        instance.type = jsonType._number;
        instance.number_value = d;
        return instance;
    }

    public static json _NaN()
    {
        var instance = new json();
        instance.type = jsonType._number;
        instance.number_value = 0;
        return instance;
    }

    //* Unit Tests
    public static void test()
    {
        // The nested object inside the array exercises key lookup, index lookup and a chained
        // lookup; obj.baz[2] logs 19.
        string jsonstring = "{ \"foo\": \"bar\", \"baz\" : [ 17, 18, 19, { \"fish\" : \"soup\" } ]}";

        Debug.Log("JSONParse Unit Tests");
        json obj = json.fromString(jsonstring);

        Debug.Log("tostring: " + obj.toString());
        Debug.Log("stringified: " + obj.stringify());
        Debug.Log("obj.foo: " + obj._get("foo").toString());
        Debug.Log("obj.baz[2]: " + obj._get("baz")._get(2).toString());
        Debug.Log("obj.baz[3].fish: " + obj._get("baz")._get(3)._get("fish").toString());

        json obj2 = json._object();
        obj2._set("key", json._string("value"));
        Debug.Log(obj2.stringify());

        json arr = json._array();
        // The chained pushes build [1,"two",{"foo":"bar"}], with the numeric and string overloads
        // wrapping their arguments in nodes.
        arr._push(1)._push("two")._push(json._object()._set("foo", "bar"));
        Debug.Log(arr.stringify());
    }

}
