/// <summary>
/// Plain holder for a help entry's title, subtitle and content, with a readable ToString and a
/// field-by-field GetCopy.
/// </summary>
public class HelpText
{
	public string Title;
	public string Subtitle;
	public string Content;
	
	public override string ToString()
	{
		return string.Format ("title: {0}, subtitle: {1}, content: {2}", Title, Subtitle, Content);
	}
	
	public HelpText GetCopy()
	{
		return new HelpText()
		{
			Title 		= this.Title,
			Subtitle 	= this.Subtitle,
			Content		= this.Content
		};
	}
}
