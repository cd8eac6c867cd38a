/// <summary>
/// The kind of a timed bonus, read by name from the Type attribute of text/Bonuses. The code
/// finds bonuses by id (B00001/2 exp, B00003 night, B00004/5 silver, B00006/7 collection chance,
/// B00008/9 energy); these are the five kinds those ids fall into.
/// </summary>
public enum BonusType
{
	Exp,
	Night,
	Silver,
	CollectionChance,
	Energy
}
