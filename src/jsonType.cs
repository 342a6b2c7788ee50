using System;


/// <summary>
/// The kind of value a json holds; json.type picks which of its fields carry the data.
/// _undefined comes first, so a json that was never given a type is undefined.
/// </summary>
[System.Serializable]
public enum jsonType
{
	_undefined,
	_null,
	_boolean,
	_number,
	_string,
	_array,
	_object
}
