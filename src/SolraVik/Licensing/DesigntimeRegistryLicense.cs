using System;
using System.ComponentModel;

namespace SolraVik.Licensing {
	public class DesigntimeRegistryLicense : System.ComponentModel.License {
		Type type;
		public DesigntimeRegistryLicense(Type type) {
			if(type == null) {
				throw new System.NullReferenceException("The licensed type reference may not be null.");
			}
			this.type = type;
		}
		public override string LicenseKey {
			get { 
				// For a type Demo.Grid, the key is "Demo.Grid" plus the suffix.
				return type.Namespace + "." + type.Name + " Copyright (c) SolraVik"; 
			}
		}
		public override void Dispose() { }
	}
}
