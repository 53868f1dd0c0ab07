/*
 * Kinds of HTML token, from tag delimiters and names to text, comments and EOF.
 */
namespace HtmlToXamlConvert
{
	internal enum HtmlTokenType
	{
		OpeningTagStart,
		ClosingTagStart,
		TagEnd,
		EmptyTagEnd,
		EqualSign,
		Name,
		Atom,
		Text,
		Comment,
		EOF
	}
}
