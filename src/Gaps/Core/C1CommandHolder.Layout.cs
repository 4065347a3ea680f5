// Written for a gap of the first commit: C1CommandHolder.AddInDeserializing (ToolBarLayoutAddIn, BarMenu).

namespace C1.Win.Command
{
	public partial class C1CommandHolder
	{
		/// <summary>
		/// Gets or sets a value indicating that a toolbar layout is being applied (see <see cref="LayoutXml.XmlParse"/>);
		/// while it is set, the bars of this holder postpone their layout.
		/// </summary>
		internal bool AddInDeserializing { get; set; }
	}
}
