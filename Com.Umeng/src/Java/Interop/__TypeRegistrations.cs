/*
 * Registers an empty set of Java packages with the Android TypeManager and maps a Java type name
 * to a managed Type through a mapping table.
 */
using System;
using System.Linq;
using Android.Runtime;

namespace Java.Interop {
	[global::System.Runtime.CompilerServices.CompilerGenerated]
	internal class __TypeRegistrations {

			public static void RegisterPackages ()
			{
		TypeManager.RegisterPackages (new string[0], new Converter<string, Type>[0]);
			}

			private static Type Lookup (string[] mappings, string javaType)
			{
		string type = TypeManager.LookupTypeMapping (mappings, javaType);
		// When mappings has no entry for javaType, null is returned without calling Type.GetType.
		if (type == null) return null; else return Type.GetType (type);
			}
	}
}
