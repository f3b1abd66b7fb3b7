/*
 * Wraps the object tree returned by MiniJSON's Deserialize so callers can walk it by index or key,
 * count children, enumerate them and cast a value with Get<T>. Each accessor wraps the child in a
 * new JsonNode instead of caching it, and Dispose only drops the reference to the wrapped object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class JsonNode : System.IDisposable , System.Collections.Generic.IEnumerable<JsonNode>
{
	object obj = null;
	public JsonNode (object obj){
		this.obj = obj;
	}

	public void Dispose(){
		obj = null;
	}
	
	public static JsonNode Parse(string json){
		return new JsonNode(MiniJSON.Json.Deserialize(json));
	}

	public JsonNode this [int i]{
		get{
			if (obj is IList) {
				var tmp = obj as IList;
				return new JsonNode(tmp[i]);
			}
			throw new System.Exception("Object is not IList : " + obj.GetType());
		}
	}

	public JsonNode this [string key]{
		get{
			if (obj is IDictionary) {
				var tmp = obj as IDictionary;
				return new JsonNode(tmp[key]);
			}
			throw new System.Exception("Object is not IDictionary : " + obj.GetType());
		}
	}

	public int Count {
		get{
			if( obj is IList){
				var tmp = obj as IList;
				return tmp.Count;
			}
			else if( obj is IDictionary){
				var tmp = obj as IDictionary;
				return tmp.Count;
			}
			
			// Scalars and a null value count as 0.
			return 0;
		}
	}

	public T Get<T>(){
		// This is an unboxing or reference cast, so a mismatched T throws InvalidCastException.
		return (T)obj;
	}


	public IEnumerator<JsonNode> GetEnumerator(){
		if (obj is IList) {
			foreach (var i in (obj as IList) ) {
				yield return new JsonNode (i);
			}
		} else if (obj is IDictionary) {
			// Enumerating a non-generic IDictionary yields boxed DictionaryEntry values, so each
			// node wraps the key/value pair rather than the value alone.
			foreach (var i in (obj as IDictionary)) { 
				yield return new JsonNode (i);
			}
		} else {
			// A scalar or null node enumerates as one null element, not as an empty sequence.
			yield return null;
		}
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
