// Stand-in for DevExpress Reporting (written for this project; not the vendor's code).
using System.Drawing;

namespace DevExpress.Drawing
{
	/// <summary>
	/// A font description (face name, size in points and style flags). Converts implicitly from a
	/// System.Drawing.Font and explicitly back to one.
	/// </summary>
	public class DXFont
	{
		public DXFont(string aName, float aSize, bool aBold = false, bool aItalic = false, bool aUnderline = false, bool aStrikeout = false)
		{
			Name = aName;
			Size = aSize;
			Bold = aBold;
			Italic = aItalic;
			Underline = aUnderline;
			Strikeout = aStrikeout;
		}

		public string Name { get; }

		/// <summary>
		/// Size in points.
		/// </summary>
		public float Size { get; }

		public bool Bold { get; }

		public bool Italic { get; }

		public bool Underline { get; }

		public bool Strikeout { get; }

		public static implicit operator DXFont(Font aFont)
		{
			if (aFont == null)
			{
				return null;
			}
			return new DXFont(aFont.Name, aFont.SizeInPoints, aFont.Bold, aFont.Italic, aFont.Underline, aFont.Strikeout);
		}

		public static explicit operator Font(DXFont aFont)
		{
			if (aFont == null)
			{
				return null;
			}
			FontStyle lStyle = FontStyle.Regular;
			if (aFont.Bold) lStyle |= FontStyle.Bold;
			if (aFont.Italic) lStyle |= FontStyle.Italic;
			if (aFont.Underline) lStyle |= FontStyle.Underline;
			if (aFont.Strikeout) lStyle |= FontStyle.Strikeout;
			return new Font(aFont.Name, aFont.Size, lStyle, GraphicsUnit.Point);
		}
	}

	/// <summary>
	/// Page margins: left, right, top and bottom, in the report's unit.
	/// </summary>
	public class DXMargins
	{
		public DXMargins(float aLeft, float aRight, float aTop, float aBottom)
		{
			Left = aLeft;
			Right = aRight;
			Top = aTop;
			Bottom = aBottom;
		}

		public float Left { get; set; }

		public float Right { get; set; }

		public float Top { get; set; }

		public float Bottom { get; set; }
	}
}
