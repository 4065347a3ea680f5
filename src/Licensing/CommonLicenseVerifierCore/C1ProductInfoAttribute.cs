/*
 * Attribute holding a product code and GUID pair that can be applied, repeatedly, to an assembly
 * or a class. GetProductInfoAttributes returns every instance applied to the executing assembly,
 * cast to an array of this type.
 */
using System;
using System.Reflection;

namespace C1.Util.Licensing
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	internal class C1ProductInfoAttribute : Attribute
	{
		private string _productCode;
		private string _productGUID;

		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			this._productCode = productCode;
			this._productGUID = productGUID;
		}

		public string ProductCode => this._productCode;

		public string ProductGUID => this._productGUID;

		public static C1ProductInfoAttribute[] GetProductInfoAttributes()
		{
			return Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
		}
	}
}
