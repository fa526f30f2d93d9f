// Stand-in for DevExpress Reporting (written for this project; not the vendor's code).
using System.ComponentModel;

namespace DevExpress.DataAccess.ObjectBinding
{
	/// <summary>
	/// A data source component that names the object type (or object) a report is bound to.
	/// </summary>
	public class ObjectDataSource : Component, ISupportInitialize
	{
		public ObjectDataSource()
		{
		}

		public ObjectDataSource(IContainer aContainer) : this()
		{
			aContainer?.Add(this);
		}

		/// <summary>
		/// The bound object, usually a Type.
		/// </summary>
		public object DataSource { get; set; }

		public string Name { get; set; }

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
