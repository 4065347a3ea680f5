using System;
using System.Threading;
using System.Collections;
using System.Reflection;

namespace C1.Win.Command
{
	/// <summary>
	/// Find type from assemblies used in FindTypeByName sample.
	/// </summary>
	public class FindTypeByName
	{
		/// <summary>
		/// Find type from typeName. You can input not only a type name but also an assembly qualified name.
		/// </summary>
		/// <param name="typeName">a type name</param>
		/// <returns>a type instance</returns>
		public static Type Find(string typeName)
		{
			// Passing false makes a failed lookup return null instead of throwing. This resolves
			// assembly-qualified names, and plain names found in the calling assembly or mscorlib.
			Type ret = Type.GetType(typeName, false);
			// get type from current assembly
			if (ret != null)
				return ret;

			// A plain name is then tried against every assembly already loaded in the domain, and
			// the first match wins.
			foreach(Assembly assembly in Thread.GetDomain().GetAssemblies())
			{
				ret = assembly.GetType(typeName, false);
				if (ret != null)
					return ret;
			}

			Assembly entryAssembly = Assembly.GetExecutingAssembly();
			if (entryAssembly == null)
				return null;

			// As a last resort, assemblies referenced by this one that are not yet loaded are
			// loaded and searched.
			return FindType(typeName, entryAssembly);
		}

		/// <summary>
		/// Searches level by level: each reference not yet loaded is loaded and searched, then the
		/// references of those are searched recursively. Already-loaded assemblies are skipped,
		/// which ends the walk. Assembly.Load throws if a reference cannot be found.
		/// </summary>
		private static Type FindType(string typeName, Assembly currentAssembly)
		{
			AssemblyName[] refs = currentAssembly.GetReferencedAssemblies();
			// avoid to throw SecurityException
			Assembly[] loadedAssemblies = Thread.GetDomain().GetAssemblies();
			ArrayList levelAssemblies = new ArrayList();

			string assemblyName;
			Assembly lastAssembly = null;
			bool hasAssem;
			Type foundType = null;
			for(int i = 0; i < refs.Length; i++)
			{
				assemblyName = refs[i].FullName;
				hasAssem = false;
				for(int j = 0; j < loadedAssemblies.Length; j++)
				{
					// Full names include version, culture and token, so another version of the
					// same assembly counts as not loaded.
					if(assemblyName == loadedAssemblies[j].FullName)
					{
						hasAssem = true;
						break;
					}
				}

				// AppDomain don't have specified assembly
				if(hasAssem == false)
				{
					// load not loaded assembly
					lastAssembly = Assembly.Load(refs[i]);
					levelAssemblies.Add(lastAssembly);
					
					foundType = lastAssembly.GetType(typeName, false);
					if (foundType != null)
						return foundType;
				}
			}

			for(int i = 0; i < levelAssemblies.Count; i++)
			{
				foundType = FindType(typeName, (Assembly)levelAssemblies[i]);
				if (foundType != null)
					return foundType;
			}

			return null;
		}
	}
}
