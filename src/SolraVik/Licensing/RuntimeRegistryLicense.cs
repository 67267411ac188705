/*
 * Provides the license granted after the runtime .lic check succeeds. Its key has the same
 * namespace, name and suffix form as the design-time license.
 */
using System;
using System.ComponentModel;

namespace SolraVik.Licensing {
	public class RuntimeRegistryLicense : System.ComponentModel.License {
		Type type;
		public RuntimeRegistryLicense(Type type) {
			if(type == null) {
				throw new System.NullReferenceException("The licensed type reference may not be null.");
			}
			this.type = type;
		}
		public override string LicenseKey {
			get { 
				// This is the same text that the provider requires on the .lic file's first line.
				return type.Namespace + "." + type.Name + " Copyright (c) SolraVik"; 
			}
		}
		public override void Dispose() { }
	}
}
