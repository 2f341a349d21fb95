// Stand-in of the DevComponents.DotNetBar controls library, which NuGet does not serve: each control
// is the matching Windows Forms class with only the members that this project's forms set.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eCornerType { Square }

    public enum eButtonColor { MagentaWithBackground }

    public enum eDotNetBarStyle { Office2007 }

    public enum eBorderType { SingleLine }

    public enum eColorSchemePart { BarDockedBorder, BarItemText }

    /// <summary>
    /// 控件背景及边框样式
    /// </summary>
    public class ElementStyle
    {
        public string Class { get; set; }

        public eCornerType CornerType { get; set; }
    }

    /// <summary>
    /// 面板样式中的一种颜色
    /// </summary>
    public class ItemStyleColor
    {
        public Color Color { get; set; }

        public eColorSchemePart ColorSchemePart { get; set; }
    }

    /// <summary>
    /// 面板样式
    /// </summary>
    public class ItemStyle
    {
        public StringAlignment Alignment { get; set; }

        public ItemStyleColor BackColor1 { get; } = new ItemStyleColor();

        public ItemStyleColor BackColor2 { get; } = new ItemStyleColor();

        public eBorderType Border { get; set; }

        public ItemStyleColor BorderColor { get; } = new ItemStyleColor();

        public ItemStyleColor ForeColor { get; } = new ItemStyleColor();

        public int GradientAngle { get; set; }
    }

    /// <summary>
    /// Here Office2007Form is a plain Form, while DotNetBar's own draws an Office 2007 styled
    /// window frame.
    /// </summary>
    public class Office2007Form : Form
    {
    }

    public class LabelX : Label
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
    }

    /// <summary>
    /// ColorTable and Style are only stored here, while in DotNetBar they set how the button is
    /// drawn.
    /// </summary>
    public class ButtonX : Button
    {
        public eButtonColor ColorTable { get; set; }

        public eDotNetBarStyle Style { get; set; }
    }

    public class PanelEx : Panel
    {
        public Color CanvasColor { get; set; }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public ItemStyle Style { get; } = new ItemStyle();
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class ProgressBarX : ProgressBar
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
    }

    public class ListViewEx : ListView
    {
        public ElementStyle Border { get; } = new ElementStyle();
    }
}
