/*
 * Declares an enum with two values, BaseClass and SubClass.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;

namespace RenleRa.Json.Examples
{
	public enum JNObjectType
	{
		BaseClass,
		SubClass
	}
}
