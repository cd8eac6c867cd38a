/*
 * Holds the player's gold and silver, each split into a real and a false amount. Removals spend
 * the real amount first and take the rest from the false amount, and they refuse the whole request
 * when the pair can't cover it. Removals, adds with a positive count, and setters called with save
 * on all call LocalSaver.save. Each change to a total is announced through MessageSender with the
 * old total, the new total and the difference.
 */
using UnityEngine;

public class PlayerMonetaryManager
{
	private int realGold;

	private int falseGold;

	private int realSilver;

	private int falseSilver;

	/// <summary>
	/// Example: with 3 real and 10 false gold, removing 5 takes 3 real and 2 false, leaves 0 and 8,
	/// and returns [3, 2, 0, 0, 0]. With 0 real gold the same call returns [0, 5, 0, 0, 1]. Asking
	/// for more than 13 changes nothing and returns zeros with the last flag at 1.
	/// </summary>
	public int[] RemoveGold(int count)
	{
		int totalGold = this.TotalGold;
		int isFake = 1;
		int realGoldSpent = 0;
		int falseGoldSpent = 0;
		int realSilverSpent = 0;
		int falseSilverSpent = 0;
		if (count <= this.realGold)
		{
			realGoldSpent = count;
			this.realGold -= count;
			if (this.realGold < 0)
			{
				this.realGold = 0;
			}
			isFake = 0;
		}
		else if (count <= this.realGold + this.falseGold)
		{
			int fromFalse = count - this.realGold;
			realGoldSpent = this.realGold;
			falseGoldSpent = fromFalse;
			this.realGold = 0;
			this.falseGold -= fromFalse;
			if (this.falseGold < 0)
			{
				this.falseGold = 0;
			}
			// The last flag stays 1 only when every coin came from the false amount; spending any
			// real coin clears it.
			if (fromFalse != count)
			{
				isFake = 0;
			}
		}
		else if (count > this.realGold + this.falseGold)
		{
		}
		// Saves even when nothing was removed; the change message goes out only if the total
		// moved.
		LocalSaver.save();
		int newTotalGold = this.TotalGold;
		if (totalGold != newTotalGold)
		{
			MessageSender.sendGoldChangedMessage(totalGold, newTotalGold, newTotalGold - totalGold);
		}
		// Slot order is real gold, false gold, real silver, false silver, then the flag.
		return new int[]
		{
			realGoldSpent,
			falseGoldSpent,
			realSilverSpent,
			falseSilverSpent,
			isFake
		};
	}

	public void AddGold(int count, bool isReal)
	{
		int totalGold = this.TotalGold;
		if (isReal)
		{
			this.realGold += count;
		}
		else
		{
			this.falseGold += count;
		}
		LocalSaver.save();
		int newTotalGold = this.TotalGold;
		if (totalGold != newTotalGold)
		{
			MessageSender.sendGoldChangedMessage(totalGold, newTotalGold, newTotalGold - totalGold);
		}
	}

	public int TotalGold
	{
		get
		{
			return this.realGold + this.falseGold;
		}
	}

	/// <summary>
	/// Same rules as RemoveGold, applied to silver; the gold slots of the result stay zero.
	/// </summary>
	public int[] RemoveSilver(int count)
	{
		int isFake = 1;
		int realGoldSpent = 0;
		int falseGoldSpent = 0;
		int realSilverSpent = 0;
		int falseSilverSpent = 0;
		int totalSilver = this.TotalSilver;
		if (count <= this.realSilver)
		{
			this.realSilver -= count;
			realSilverSpent = count;
			if (this.realSilver < 0)
			{
				this.realSilver = 0;
			}
			isFake = 0;
		}
		else if (count <= this.realSilver + this.falseSilver)
		{
			int fromFalse = count - this.realSilver;
			realSilverSpent = this.realSilver;
			falseSilverSpent = fromFalse;
			this.realSilver = 0;
			this.falseSilver -= fromFalse;
			if (this.falseSilver < 0)
			{
				this.falseSilver = 0;
			}
			if (fromFalse != count)
			{
				isFake = 0;
			}
		}
		else if (count > this.realSilver + this.falseSilver)
		{
			isFake = 1;
		}
		LocalSaver.save();
		int newTotalSilver = this.TotalSilver;
		if (newTotalSilver != totalSilver)
		{
			MessageSender.sendSilverChangedMessage(totalSilver, newTotalSilver, newTotalSilver - totalSilver);
		}
		return new int[]
		{
			realGoldSpent,
			falseGoldSpent,
			realSilverSpent,
			falseSilverSpent,
			isFake
		};
	}

	/// <summary>
	/// Zero or negative counts return before any save or message. With applyBonus,
	/// GamePlay.getBonusSilverAddition(count) is added to the same real or false pool, so the
	/// announced difference includes the bonus. GS.SilverAchievment receives the old and new
	/// totals.
	/// </summary>
	public void AddSilver(int count, bool isReal, bool applyBonus)
	{
		UnityEngine.Debug.Log("Add Silver " + count);
		if (count <= 0)
		{
			return;
		}
		int totalSilver = this.TotalSilver;
		if (isReal)
		{
			this.realSilver += count;
			if (applyBonus)
			{
				this.realSilver += GamePlay.getBonusSilverAddition(count);
			}
		}
		else
		{
			this.falseSilver += count;
			if (applyBonus)
			{
				this.falseSilver += GamePlay.getBonusSilverAddition(count);
			}
		}
		LocalSaver.save();
		int newTotalSilver = this.TotalSilver;
		if (totalSilver != newTotalSilver)
		{
			MessageSender.sendSilverChangedMessage(totalSilver, newTotalSilver, newTotalSilver - totalSilver);
			GS.SilverAchievment(totalSilver, newTotalSilver);
		}
	}

	public int TotalSilver
	{
		get
		{
			return this.realSilver + this.falseSilver;
		}
	}

	/// <summary>
	/// Setters replace one amount outright. The save flag only controls persisting; the change
	/// message is sent whenever the total differs.
	/// </summary>
	public void setRealGold(int count, bool save)
	{
		int totalGold = this.TotalGold;
		this.realGold = count;
		if (save)
		{
			LocalSaver.save();
		}
		int newTotalGold = this.TotalGold;
		if (totalGold != newTotalGold)
		{
			MessageSender.sendGoldChangedMessage(totalGold, newTotalGold, newTotalGold - totalGold);
		}
	}

	public void setFalseGold(int count, bool save)
	{
		int totalGold = this.TotalGold;
		this.falseGold = count;
		if (save)
		{
			LocalSaver.save();
		}
		int newTotalGold = this.TotalGold;
		if (totalGold != newTotalGold)
		{
			MessageSender.sendGoldChangedMessage(totalGold, newTotalGold, newTotalGold - totalGold);
		}
	}

	public void setRealSilver(int count, bool save)
	{
		int totalSilver = this.TotalSilver;
		this.realSilver = count;
		if (save)
		{
			LocalSaver.save();
		}
		int newTotalSilver = this.TotalSilver;
		if (totalSilver != newTotalSilver)
		{
			MessageSender.sendSilverChangedMessage(totalSilver, newTotalSilver, newTotalSilver - totalSilver);
		}
	}

	public void setFalseSilver(int count, bool save)
	{
		int totalSilver = this.TotalSilver;
		this.falseSilver = count;
		if (save)
		{
			LocalSaver.save();
		}
		int newTotalSilver = this.TotalSilver;
		if (totalSilver != newTotalSilver)
		{
			MessageSender.sendSilverChangedMessage(totalSilver, newTotalSilver, newTotalSilver - totalSilver);
		}
	}

	public int getRealSilver()
	{
		return this.realSilver;
	}

	public int getRealGold()
	{
		return this.realGold;
	}

	public int getFalseSilver()
	{
		return this.falseSilver;
	}

	public int getFalseGold()
	{
		return this.falseGold;
	}

	/// <summary>
	/// Assigns all four amounts with no save and no change messages.
	/// </summary>
	public void init(int rSilver, int fSilver, int rGold, int fGold)
	{
		this.realSilver = rSilver;
		this.falseSilver = fSilver;
		this.realGold = rGold;
		this.falseGold = fGold;
	}
}
