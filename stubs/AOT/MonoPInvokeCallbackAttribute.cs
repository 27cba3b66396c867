// Stand-in for Mono's AOT support (AOT.MonoPInvokeCallbackAttribute): marks a static method that native
// code calls back, with the delegate type it is called as. .NET needs no such mark.
using System;

namespace AOT
{
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
