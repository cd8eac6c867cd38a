/// <summary>
/// Holds one room's settings; the name and description are private localization keys that callers
/// only see translated through the getters.
/// </summary>
public class RoomXmlDescription
{

	public string Id { get; set; }

	private string Name { get; set; }

	public string TimeMachone { get; set; }

	public int MinLevel { get; set; }

	public int Price { get; set; }

	public int Money2Price {get; set;}

	private string Description { get; set; }


	public int ResultMoney { get; set; }

	public int ResultExp { get; set; }
	
	public int RequiredEnergy { get; set; }

	public string getNameLoc()
	{
		return Localizator.getText(Name);
	}
	
	public void setNameLoc (string nm)
	{
		Name = nm;
	}
	
	
	public string getDescriptionLoc()
	{
		return Localizator.getText(Description);
	}
	
	public void setDescription (string desc)
	{
		Description = desc;
	}

	/// <summary>
	/// Prints the raw name key rather than its translation, with each field left-aligned and padded
	/// to a fixed width, such as 20 characters for Id.
	/// </summary>
	public override string ToString()
	{
		return string.Format("Id: {0, -20}, Name: {1, -40}, TimeMachone: {2, -40}, MinLevel: {3, -10}, Price: {4, -10}", Id, Name, TimeMachone, MinLevel, Price);
	}
	
	
}
