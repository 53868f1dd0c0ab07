/*
 * Scroll directions for marquee text, horizontal or vertical.
 */
namespace TALREVIK.Views.Controls.MarqueeTextControl
{
	public enum MarqueeType {
		LeftToRight,
		RightToLeft,
		TopToBottom,
		BottomToTop
	}
}
