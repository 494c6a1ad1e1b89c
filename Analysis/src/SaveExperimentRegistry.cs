/*
 * Copies selected ExperimentRegistry values to a text file and back, one "name|value|type name"
 * line per value, and can delete a list of them. Loading rebuilds each value from the type name in
 * its line.
 */
using System;
using com.PrineRex.Utilities;

namespace com.PrineRex.Analysis
{
	public class SaveExperimentRegistry
	{
		public SaveExperimentRegistry()
		{
			
		}

		public static bool SaveExperimentRegistryTo(string filename, string[] keynames)
		{
			string data = "";
			foreach (string s in keynames)
			{
				// Each name must already exist in the registry: GetItem then returns null, and
				// o.ToString() throws out of this method.
				object o = ExperimentRegistry.GetItem(s, null);
				string i = s + "|" + o.ToString() + "|" + o.GetType().ToString() + "\r\n";
				data += i;
			}
			return FileRelated.WriteTextFile(filename, data, false);
		}

		public static void LoadExperimentRegistryFrom(string filename)
		{
			string[] input = FileRelated.ReadTextFile(filename);
			foreach (string s in input)
			{
				string[] parts = s.Split('|');
				// Lines with other than three parts are skipped, including values that contain
				// '|'.
				if (parts.Length==3)
				{
					string name = parts[0];
					string val = parts[1];
					// Types are matched by substring on the lowercased .NET type name.
					// "System.String" and "System.Double" are both written back as text, and
					// "System.Int32" is parsed with int.Parse; a parse failure skips that line.
					string type = parts[2].ToLower();
					if (type.IndexOf("string")>=0)
					{
						ExperimentRegistry.WriteItem(name, val);
					}
					if (type.IndexOf("double")>=0)
					{
						ExperimentRegistry.WriteItem(name, val);
					}
					if (type.IndexOf("int")>=0)
					{
						try
						{
							int i = int.Parse(val);
							ExperimentRegistry.WriteItem(name, i);
						}
						catch
						{
						}
						
					}
				}
			}
		}

		public static void EraseExperimentRegistry(string[] keynames)
		{
			foreach (string s in keynames)
			{
				ExperimentRegistry.DeleteItem(s);
			}
		}
	}
}
