/*
 * Decides whether a component type is licensed. At runtime, it reads the first line of a .lic file
 * next to the type's module and accepts it only if it matches the expected key text. In any other
 * usage mode, it grants a license without checking.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace SolraVik.Licensing {
	public class DorvoZa : LicenseProvider {
		public DorvoZa() { }
		public override License GetLicense(
			System.ComponentModel.LicenseContext context, 
			System.Type type, object instance, bool allowExceptions) {
			// Any mode other than Runtime, such as design time, skips the file check entirely.
			if((int)context.UsageMode == (int)System.ComponentModel.LicenseUsageMode.Runtime) {
				string fullFilename = type.Module.FullyQualifiedName;
				string dir = System.IO.Path.GetDirectoryName(fullFilename);
				// For Demo.Grid loaded from C:\app\Grid.dll, this is C:\app\Demo.Grid.lic.
				string filename = dir + "\\" + type.FullName + ".lic";
				string licenseText = null;
				if(System.IO.File.Exists(filename)) {
					System.IO.Stream fs = new System.IO.FileStream(filename,
						System.IO.FileMode.Open,
						System.IO.FileAccess.Read,
						System.IO.FileShare.Read);
					System.IO.StreamReader sr = new System.IO.StreamReader(fs);
					// Only the first line counts, so an empty file yields null and fails.
					licenseText = sr.ReadLine();
					sr.Close();
					if(null != licenseText) {
						string expectedText = type.Namespace + "." + type.Name + " Copyright (c) SolraVik";
						// The comparison is case-sensitive, and extra text on the line makes it
						// fail.
						if(0 == String.Compare(expectedText, licenseText, false)) {
							return new RuntimeRegistryLicense(type);
						}
					}
				}
				// A missing file or a mismatch returns null without consulting allowExceptions.
				return null;
			} else {
				return new DesigntimeRegistryLicense(type);
			}
		}
	}
}
