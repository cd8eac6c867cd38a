/*
 * Shuffles the group's child search objects, keeps a count of them set by the room level and hides
 * the others on the scene. With no enter-window info, the level falls back to Beginner.
 */
using System.Collections.Generic;
using UnityEngine;

public class SearchGroup : MonoBehaviour 
{
	/// <summary>
	/// Активировать группу
	/// </summary>
	/// <returns>
	/// Массив активных объектов
	/// </returns>
	public SearchObject[] ActivateGroup ()
	{
		//Берем группу, перемешиваем и активируем первые N
        SearchObject[] ssos = GetComponentsInChildren<SearchObject>();

        // Each slot swaps with a random index over the whole array, so an element may stay where
        // it is.
        for (int i = 0; i < ssos.Length; i++)
        {
            SearchObject t = ssos[i];
            int indexSwap = U.Rand.Next(ssos.Length);
            ssos[i] = ssos[indexSwap];
            ssos[indexSwap] = t;
        }

        List<SearchObject> lssos = new List<SearchObject>();

        // After shuffling, the first N are kept, with N capped by the child count; for example, 12
        // children and N = 5 keep 5.
        for (int i = 0; i < System.Math.Min(ssos.Length, U.GetNumberSearchObjectsForRoomLevel(GetRoomLevel())); i++)
        {
            lssos.Add(ssos[i]);
        }

        for (int i = 0; i < ssos.Length; i++)
        {
            bool found = false;

            // Matching is by id, so a child that shares an id with a kept object also stays
            // visible.
            for (int j = 0; j < lssos.Count; j++)
            {
                if (lssos[j].id == ssos[i].id)
                {
                    found = true;
                    break;
                }
            }

            //Объект не был выбран, значит его нужно спрятать на сцене
            if (!found)
            {
                ssos[i].gameObject.SetActiveRecursively(false);
            }
        }

        return lssos.ToArray();
	}

    private RoomLevel GetRoomLevel()
    {
        if (GS.currentEnterWindowInfo == null)
        {
            return RoomLevel.Beginner;
        }

        return GS.currentEnterWindowInfo.PlayerRoomLevel;
    }
}
