// Stand-in for DevExpress Reporting (written for this project; not the vendor's code).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
	/// <summary>
	/// Measurement unit of a report: 1/100 inch (Dpi 100) or 1/10 mm (Dpi 254).
	/// </summary>
	public enum ReportUnit
	{
		HundredthsOfAnInch,
		TenthsOfAMillimeter
	}

	/// <summary>
	/// The role of a band within a report.
	/// </summary>
	public enum BandKind
	{
		TopMargin,
		ReportHeader,
		PageHeader,
		Detail,
		DetailReport,
		ReportFooter,
		BottomMargin
	}

	/// <summary>
	/// What a label does when its bound value is null.
	/// </summary>
	public enum ValueSuppressType
	{
		Leave,
		Suppress,
		SuppressAndShrink
	}

	/// <summary>
	/// Binds a control property to an expression, evaluated on the named event.
	/// </summary>
	public class ExpressionBinding
	{
		public ExpressionBinding()
		{
		}

		public ExpressionBinding(string aEventName, string aPropertyName, string aExpression)
		{
			EventName = aEventName;
			PropertyName = aPropertyName;
			Expression = aExpression;
		}

		public string EventName { get; set; }

		public string PropertyName { get; set; }

		public string Expression { get; set; }
	}

	/// <summary>
	/// The expression bindings of a control.
	/// </summary>
	public class ExpressionBindingCollection : List<ExpressionBinding>
	{
	}

	/// <summary>
	/// The child controls of a control or band.
	/// </summary>
	public class XRControlCollection : List<XRControl>
	{
	}

	/// <summary>
	/// The bands of a report or detail report band; also indexed by band kind.
	/// </summary>
	public class BandCollection : List<Band>
	{
		/// <summary>
		/// The first band of the given kind, or null.
		/// </summary>
		public Band this[BandKind aKind]
		{
			get { return this.FirstOrDefault(aBand => aBand != null && aBand.Kind == aKind); }
		}
	}

	/// <summary>
	/// The components held by a report (data sources and the like).
	/// </summary>
	public class ComponentCollection : List<IComponent>
	{
	}

	/// <summary>
	/// Whether a control's own style values take priority over inherited ones.
	/// </summary>
	public class StylePriority
	{
		public bool UseBorders { get; set; } = true;
	}

	/// <summary>
	/// Base of all report controls and bands: name, bounds, appearance, flags, bindings and
	/// child controls. A new control is 100 x 23 units at (0, 0).
	/// </summary>
	public class XRControl
	{
		private PointF _location = PointF.Empty;
		private SizeF _size = new SizeF(100F, 23F);

		public string Name { get; set; }

		public float Dpi { get; set; } = 100F;

		public PointF LocationF
		{
			get { return _location; }
			set { _location = value; }
		}

		public PointFloat LocationFloat
		{
			get { return new PointFloat(_location); }
			set { _location = new PointF(value.X, value.Y); }
		}

		public SizeF SizeF
		{
			get { return _size; }
			set { _size = value; }
		}

		public float WidthF
		{
			get { return _size.Width; }
			set { _size = new SizeF(value, _size.Height); }
		}

		public float HeightF
		{
			get { return _size.Height; }
			set { _size = new SizeF(_size.Width, value); }
		}

		public DXFont Font { get; set; } = new DXFont("Arial", 9F);

		public Color ForeColor { get; set; } = Color.Black;

		public Color BackColor { get; set; } = Color.Transparent;

		public PaddingInfo Padding { get; set; }

		public string Text { get; set; } = string.Empty;

		public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;

		public BorderSide Borders { get; set; } = BorderSide.None;

		public StylePriority StylePriority { get; } = new StylePriority();

		public bool CanShrink { get; set; }

		public bool CanGrow { get; set; } = true;

		public bool KeepTogether { get; set; }

		public bool Visible { get; set; } = true;

		public XRControlCollection Controls { get; } = new XRControlCollection();

		public ExpressionBindingCollection ExpressionBindings { get; } = new ExpressionBindingCollection();

		/// <summary>
		/// Searches the nested controls (depth first, not this control itself) for a name.
		/// </summary>
		public XRControl FindControl(string aName, bool aIgnoreCase)
		{
			StringComparison lComparison = aIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			foreach (XRControl lChild in NestedControls)
			{
				if (lChild == null)
				{
					continue;
				}
				if (string.Equals(lChild.Name, aName, lComparison))
				{
					return lChild;
				}
				XRControl lFound = lChild.FindControl(aName, aIgnoreCase);
				if (lFound != null)
				{
					return lFound;
				}
			}
			return null;
		}

		internal virtual IEnumerable<XRControl> NestedControls
		{
			get { return Controls; }
		}

		internal XElement ToXml()
		{
			XElement lElement = new XElement(GetType().Name);
			lElement.Add(LayoutXml.Attr("Name", Name), LayoutXml.Attr("Dpi", Dpi));
			WriteBounds(lElement);
			lElement.Add(LayoutXml.Attr("ForeColor", LayoutXml.ColorText(ForeColor)),
				LayoutXml.Attr("BackColor", LayoutXml.ColorText(BackColor)),
				LayoutXml.Attr("Padding", Padding.ToString()),
				Padding.Dpi != 0F ? LayoutXml.Attr("PaddingDpi", Padding.Dpi) : null,
				LayoutXml.Attr("TextAlignment", TextAlignment),
				LayoutXml.Attr("Borders", Borders),
				LayoutXml.Attr("UseBorders", StylePriority.UseBorders),
				LayoutXml.Attr("Visible", Visible),
				LayoutXml.Attr("CanGrow", CanGrow),
				LayoutXml.Attr("CanShrink", CanShrink),
				LayoutXml.Attr("KeepTogether", KeepTogether));
			WriteExtra(lElement);
			lElement.Add(LayoutXml.Attr("Text", Text));
			if (Font != null)
			{
				lElement.Add(new XElement("Font", LayoutXml.Attr("Name", Font.Name), LayoutXml.Attr("Size", Font.Size),
					LayoutXml.Attr("Bold", Font.Bold), LayoutXml.Attr("Italic", Font.Italic),
					LayoutXml.Attr("Underline", Font.Underline), LayoutXml.Attr("Strikeout", Font.Strikeout)));
			}
			if (ExpressionBindings.Count > 0)
			{
				lElement.Add(new XElement("ExpressionBindings", ExpressionBindings.Where(aBinding => aBinding != null).Select(aBinding =>
					new XElement("ExpressionBinding", LayoutXml.Attr("EventName", aBinding.EventName),
						LayoutXml.Attr("PropertyName", aBinding.PropertyName), LayoutXml.Attr("Expression", aBinding.Expression)))));
			}
			if (Controls.Count > 0)
			{
				lElement.Add(new XElement("Controls", Controls.Where(aControl => aControl != null).Select(aControl => aControl.ToXml())));
			}
			WriteNested(lElement);
			return lElement;
		}

		internal virtual void WriteBounds(XElement aElement)
		{
			aElement.Add(LayoutXml.Attr("X", _location.X), LayoutXml.Attr("Y", _location.Y),
				LayoutXml.Attr("Width", _size.Width), LayoutXml.Attr("Height", _size.Height));
		}

		internal virtual void WriteExtra(XElement aElement)
		{
		}

		internal virtual void WriteNested(XElement aElement)
		{
		}
	}

	/// <summary>
	/// A text label.
	/// </summary>
	public class XRLabel : XRControl
	{
		public bool Multiline { get; set; }

		public bool WordWrap { get; set; } = true;

		public ValueSuppressType ProcessNullValues { get; set; } = ValueSuppressType.Leave;

		internal override void WriteExtra(XElement aElement)
		{
			aElement.Add(LayoutXml.Attr("Multiline", Multiline), LayoutXml.Attr("WordWrap", WordWrap),
				LayoutXml.Attr("ProcessNullValues", ProcessNullValues));
		}
	}

	/// <summary>A container of other controls.</summary>
	public class XRPanel : XRControl
	{
	}

	/// <summary>A line.</summary>
	public class XRLine : XRControl
	{
	}

	/// <summary>A picture.</summary>
	public class XRPictureBox : XRControl
	{
	}

	/// <summary>A check box.</summary>
	public class XRCheckBox : XRControl
	{
	}

	/// <summary>Rich text.</summary>
	public class XRRichText : XRControl
	{
	}

	/// <summary>A placeholder for another report.</summary>
	public class XRSubreport : XRControl
	{
	}

	/// <summary>A page break.</summary>
	public class XRPageBreak : XRControl
	{
	}

	/// <summary>
	/// A horizontal band of a report; only its height is used for its bounds.
	/// </summary>
	public abstract class Band : XRControl
	{
		protected Band()
		{
			HeightF = 100F;
		}

		public abstract BandKind Kind { get; }

		internal override void WriteBounds(XElement aElement)
		{
			aElement.Add(LayoutXml.Attr("Kind", Kind), LayoutXml.Attr("Height", HeightF));
		}
	}

	/// <summary>The band repeated for each data row.</summary>
	public class DetailBand : Band
	{
		public override BandKind Kind { get { return BandKind.Detail; } }
	}

	/// <summary>The top page margin.</summary>
	public class TopMarginBand : Band
	{
		public override BandKind Kind { get { return BandKind.TopMargin; } }
	}

	/// <summary>The bottom page margin.</summary>
	public class BottomMarginBand : Band
	{
		public override BandKind Kind { get { return BandKind.BottomMargin; } }
	}

	/// <summary>Printed once at the start of the report.</summary>
	public class ReportHeaderBand : Band
	{
		public override BandKind Kind { get { return BandKind.ReportHeader; } }
	}

	/// <summary>Printed once at the end of the report.</summary>
	public class ReportFooterBand : Band
	{
		public override BandKind Kind { get { return BandKind.ReportFooter; } }
	}

	/// <summary>Printed at the top of each page.</summary>
	public class PageHeaderBand : Band
	{
		public override BandKind Kind { get { return BandKind.PageHeader; } }
	}

	/// <summary>
	/// A nested report with its own bands and data source.
	/// </summary>
	public class DetailReportBand : Band
	{
		public BandCollection Bands { get; } = new BandCollection();

		public object DataSource { get; set; }

		public int Level { get; set; }

		public override BandKind Kind { get { return BandKind.DetailReport; } }

		internal override IEnumerable<XRControl> NestedControls
		{
			get { return Controls.Concat(Bands); }
		}

		internal override void WriteExtra(XElement aElement)
		{
			aElement.Add(LayoutXml.Attr("Level", XmlConvert.ToString(Level)));
		}

		internal override void WriteNested(XElement aElement)
		{
			aElement.Add(LayoutXml.DataSourceXml(DataSource));
			if (Bands.Count > 0)
			{
				aElement.Add(new XElement("Bands", Bands.Where(aBand => aBand != null).Select(aBand => aBand.ToXml())));
			}
		}
	}

	/// <summary>
	/// A report: page settings, bands, components and data source. SaveLayoutToXml writes what it
	/// holds in this stand-in's own XML format. Outside BeginInit/EndInit, changing ReportUnit
	/// converts the page size and margins and sets Dpi to match the new unit.
	/// </summary>
	public class XtraReport : Component, ISupportInitialize
	{
		private int _initCount;
		private ReportUnit _reportUnit = ReportUnit.HundredthsOfAnInch;

		public BandCollection Bands { get; } = new BandCollection();

		public ComponentCollection ComponentStorage { get; } = new ComponentCollection();

		public object DataSource { get; set; }

		public float Dpi { get; set; } = 100F;

		public DXMargins Margins { get; set; } = new DXMargins(100F, 100F, 100F, 100F);

		public int PageHeight { get; set; } = 1100;

		public int PageWidth { get; set; } = 850;

		public PaperKind PaperKind { get; set; } = PaperKind.Letter;

		public ReportUnit ReportUnit
		{
			get { return _reportUnit; }
			set
			{
				if (value != _reportUnit && _initCount == 0)
				{
					float lDpi = UnitDpi(value);
					float lFactor = lDpi / UnitDpi(_reportUnit);
					PageWidth = (int)Math.Round(PageWidth * lFactor);
					PageHeight = (int)Math.Round(PageHeight * lFactor);
					if (Margins != null)
					{
						Margins = new DXMargins(Margins.Left * lFactor, Margins.Right * lFactor, Margins.Top * lFactor, Margins.Bottom * lFactor);
					}
					Dpi = lDpi;
				}
				_reportUnit = value;
			}
		}

		public float SnapGridSize { get; set; } = 10F;

		public string Version { get; set; }

		/// <summary>
		/// Writes the layout as UTF-8 XML to the stream and leaves the stream open at its end.
		/// </summary>
		public void SaveLayoutToXml(Stream aStream)
		{
			XElement lRoot = new XElement("Report",
				LayoutXml.Attr("Class", GetType().FullName),
				LayoutXml.Attr("Dpi", Dpi),
				LayoutXml.Attr("ReportUnit", ReportUnit),
				LayoutXml.Attr("PaperKind", PaperKind),
				LayoutXml.Attr("PageWidth", XmlConvert.ToString(PageWidth)),
				LayoutXml.Attr("PageHeight", XmlConvert.ToString(PageHeight)),
				LayoutXml.Attr("SnapGridSize", SnapGridSize),
				LayoutXml.Attr("Version", Version));
			if (Margins != null)
			{
				lRoot.Add(new XElement("Margins", LayoutXml.Attr("Left", Margins.Left), LayoutXml.Attr("Right", Margins.Right),
					LayoutXml.Attr("Top", Margins.Top), LayoutXml.Attr("Bottom", Margins.Bottom)));
			}
			lRoot.Add(LayoutXml.DataSourceXml(DataSource));
			if (ComponentStorage.Count > 0)
			{
				lRoot.Add(new XElement("Components", ComponentStorage.Where(aComponent => aComponent != null).Select(LayoutXml.ComponentXml)));
			}
			lRoot.Add(new XElement("Bands", Bands.Where(aBand => aBand != null).Select(aBand => aBand.ToXml())));

			XmlWriterSettings lSettings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false), CloseOutput = false };
			using (XmlWriter lWriter = XmlWriter.Create(aStream, lSettings))
			{
				new XDocument(lRoot).Save(lWriter);
			}
		}

		void ISupportInitialize.BeginInit()
		{
			_initCount++;
		}

		void ISupportInitialize.EndInit()
		{
			if (_initCount > 0)
			{
				_initCount--;
			}
		}

		private static float UnitDpi(ReportUnit aUnit)
		{
			return aUnit == ReportUnit.TenthsOfAMillimeter ? 254F : 100F;
		}
	}

	/// <summary>
	/// Helpers for the stand-in's XML layout format (invariant culture throughout).
	/// </summary>
	internal static class LayoutXml
	{
		internal static XAttribute Attr(string aName, object aValue)
		{
			if (aValue == null)
			{
				return null;
			}
			if (aValue is float lFloat)
			{
				return new XAttribute(aName, XmlConvert.ToString(lFloat));
			}
			if (aValue is bool lBool)
			{
				return new XAttribute(aName, XmlConvert.ToString(lBool));
			}
			return new XAttribute(aName, Convert.ToString(aValue, CultureInfo.InvariantCulture));
		}

		internal static string ColorText(Color aColor)
		{
			return aColor.IsNamedColor ? aColor.Name : "#" + aColor.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
		}

		internal static string TypeText(object aValue)
		{
			if (aValue == null)
			{
				return null;
			}
			return aValue is Type lType ? lType.FullName : aValue.GetType().FullName;
		}

		internal static XElement DataSourceXml(object aDataSource)
		{
			if (aDataSource == null)
			{
				return null;
			}
			if (aDataSource is ObjectDataSource lObjectDataSource)
			{
				return new XElement("DataSource", Attr("Kind", nameof(ObjectDataSource)), Attr("Name", lObjectDataSource.Name),
					Attr("Type", TypeText(lObjectDataSource.DataSource)));
			}
			return new XElement("DataSource", Attr("Kind", aDataSource is Type ? "Type" : "Object"), Attr("Type", TypeText(aDataSource)));
		}

		internal static XElement ComponentXml(IComponent aComponent)
		{
			if (aComponent is ObjectDataSource lObjectDataSource)
			{
				return new XElement(nameof(ObjectDataSource), Attr("Name", lObjectDataSource.Name),
					Attr("DataSourceType", TypeText(lObjectDataSource.DataSource)));
			}
			return new XElement("Component", Attr("Type", aComponent.GetType().FullName));
		}
	}
}
