/*
 * Keeps a kill tally per monster id as a list of id/count entries. killMob bumps an existing entry
 * or adds one with count 1, then refreshes mob quests through PlayerQuestAPI and saves through
 * LocalSaver. resetKilledMobs also saves, but setKilledMobs and resetMobCount change the list
 * without saving. getMobsString writes the tally out as "id=count" pairs joined by bars.
 */
using System;
using System.Collections.Generic;

public class KilledMobsObject {
	
	private List<KilledMonster> killedMobs = new List<KilledMonster>();

	public void setKilledMobs (List<KilledMonster> killedMobs) {
		this.killedMobs = killedMobs;
	}

	public void resetKilledMobs (){
		killedMobs = new List<KilledMonster> ();
		LocalSaver.save ();
	}

	public List<KilledMonster> getKilledMobs () {
		return killedMobs;
	}

	public bool hasMob (string mobId) {
		foreach (KilledMonster mob in killedMobs) {
			if (mob.MonsterId == mobId) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Every entry with this id is incremented, so duplicate ids passed in through setKilledMobs
	/// each get bumped. The quest refresh runs before the save.
	/// </summary>
	public void killMob (string mobId) {
		if (hasMob (mobId)) {
			foreach (KilledMonster mob in killedMobs) {
				if (mob.MonsterId == mobId) {
					mob.incrementCount ();
				}
			}
		} else {
			killedMobs.Add(new KilledMonster(){MonsterId = mobId, Count = 1});
		}
		PlayerQuestAPI.setMobsQuestsToComplete ();
		LocalSaver.save ();
	}

	public int getMobCount (string mobId) {
		foreach (KilledMonster mob in killedMobs) {
			if (mob.MonsterId == mobId) {
				return mob.Count;
			}
		}
		return 0;
	}

	/// <summary>
	/// The entry is kept at zero, so hasMob stays true and the next killMob raises it to 1; nothing
	/// is saved here.
	/// </summary>
	public void resetMobCount (string mobId){
		foreach (KilledMonster mob in killedMobs) {
			if (mob.MonsterId == mobId) {
				mob.reset ();
			}
		}
	}

	/// <summary>
	/// For example, entries a (2) and b (1) give "a=2|b=1". The trailing bar is cut off, and an
	/// empty list gives an empty string.
	/// </summary>
	public string getMobsString () {
		string outString = string.Empty;
		foreach (KilledMonster monster in killedMobs) {
			outString += monster.MonsterId + "=" + monster.Count.ToString () + "|";
		}

		if (outString.Length > 0) {
			outString = outString.Substring (0, outString.Length - 1);
		}

		return outString;
	}

	public string getDebugString () {
		string outString = string.Empty;
		foreach (KilledMonster mob in killedMobs) {
			outString += mob.ToString() + Environment.NewLine;
		}
		outString += "********************************************";
		return outString;
	}
}

public class KilledMonster {
	public string MonsterId { get; set; }
	public int Count { get; set; }

	public void incrementCount () { Count++; }
	public void reset () { Count = 0; }

	public override string ToString ()
	{
		return string.Format ("[KilledMonster: MonsterId={0}, Count={1}]",MonsterId, Count);
	}
}
