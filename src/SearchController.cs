using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Runs one hidden-object search: picks a group, keeps up to NUMBER_ACTIVE_OBJECTS targets shown at
/// a time, counts finds, and writes a RoomResultInfo to GS before loading the main room.
/// </summary>
public class SearchController : Singleton<SearchController> 
{
	/// <summary>
	/// Максимальное число активных объектов
	/// </summary>
	private const int NUMBER_ACTIVE_OBJECTS = 5;

	/// <summary>
	/// Группы объектов поиска
	/// </summary>
	public SearchGroup[] searchGroups;
	
	/// <summary>
	/// Активная группа объектов поиска
	/// </summary>
	private SearchGroup mActiveGroup;

    /// <summary>
    /// Size of the target pool when the group was activated; VerifyToWin compares the found count
    /// against this, not against mNumberSearchObjects.
    /// </summary>
    private int numberToFound;
	
	/// <summary>
	/// Текущие объекты поиска
	/// </summary>
	private SearchObject[] mCurrentSearchObjects;
	
	/// <summary>
	/// Вся информация
	/// </summary>
	private List<SearchObjectInfo> mNotFoundedInfos = new List<SearchObjectInfo>();

	/// <summary>
	/// Вся активная информация
	/// </summary>
	private List<SearchObjectInfo> mActiveInfos = new List<SearchObjectInfo>();
	
	/// <summary>
	/// Вся найденная информация
	/// </summary>
	private List<SearchObjectInfo> mFoundedInfos = new List<SearchObjectInfo>();
	
	/// <summary>
	///Количество объектов поиска
	/// </summary>
	public int NumberSearchObjects { get { return mNumberSearchObjects; } }
	
	/// <summary>
	/// Инкрементный счетчик общего количества объектов поиска 
	/// </summary>
	private int mNumberSearchObjects;
	
	/// <summary>
	/// Инкрементный счетчик количества найденных объектов
	/// </summary>
	private int mNumberFoundedObjects;
	
	
	private void Start ()
	{
		// Must run before ActivateGroup, which looks up each object's info through R.
		R.LoadResources ();
		
		//Нужно ли запустить обучение
		if (TutorialController.TutorialEnabled())
		{
			// In tutorial mode no room timer is started here, so OnTimerCompleted fires only if
			// something else starts the timer.
			StartTutorial();
			
		} 
		//Поиск в обычном режиме
		else
		{
			// Picks a random group other than Group0; Group0 is reserved for the tutorial path.
			ActivateGroup ();
			
			//Разрешаем щипок
			if (PinchController.Instance)
				PinchController.Instance.EnablePinch();
			
			//Регистрируем обратный вызов таймера
			GetComponent<SearchTimerCompletedHandler>().RegisterAction(new SearchTimerCompletedAction(OnTimerCompleted));
			
			//Создаем таймер на заданное количество секунд
            Singleton<SearchRoomTimer>.GetSingleton(false).StartTimer(GetSearchTimeForRoom());
		}
	}
	
	/// <summary>
	/// Запуск обучения
	/// </summary>
	private void StartTutorial ()
	{
		//Этап обучения: ожидание перехода в гостиную
		if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.WAIT_CLICK_ON_LIVING_ROOM)
		{
			//Обучение с группой Group0
			ActivateGroup ("Group0");
			
			//Разрешаем щипок
			if (PinchController.Instance)
				PinchController.Instance.EnablePinch();
			
			//Регистрируем обратный вызов таймера
			GetComponent<SearchTimerCompletedHandler>().RegisterAction(new SearchTimerCompletedAction(OnTimerCompleted));
			
			//Выводим окно обучения щипку
			Singleton<TutorialController>.GetSingleton(false).SetStage(TutorialStages.SHOW_PINCH_TUTORIAL_WINDOW);
		}
		
		//Этап обучения: переход в комнату дворецкого
		if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_BUTLERS_ROOM)
		{
			//Обучение с группой Group0
			ActivateGroup ("Group0");
			
			//Разрешаем щипок
			if (PinchController.Instance)
				PinchController.Instance.EnablePinch();
			
			//Регистрируем обратный вызов таймера
			GetComponent<SearchTimerCompletedHandler>().RegisterAction(new SearchTimerCompletedAction(OnTimerCompleted));
			
			//Переводим обучение на этап поиска в комнате дворецкого
			Singleton<TutorialController>.GetSingleton(false).SetStage(TutorialStages.SEARCH_IN_BUTLERS_ROOM);
		}
	}
	
    //Получить время поиска для комнаты
    private int GetSearchTimeForRoom()
    {
        // Without entry info the time falls back to the Beginner value of 180 seconds.
        if (GS.currentEnterWindowInfo != null)
        {
            switch (GS.currentEnterWindowInfo.PlayerRoomLevel)
            {
                // Time shrinks as the level rises, from 180 seconds for Beginner down to 80 for
                // Hunter; an unlisted level gets 180.
                case RoomLevel.Beginner: return 180;

                case RoomLevel.Advanced: return 150;

                case RoomLevel.Detective: return 120;

                case RoomLevel.Explorer: return 100;

                case RoomLevel.Hunter: return 80;

                default: return 180;
            }
        }
        else
        {
            return 180;
        }
    }

	/// <summary>
	/// Событие: искомое количество изменилось
	/// </summary>
	private void OnNumberFoundedObjectsChanged ()
	{
		//Находим все компоненты, которые реагируют на изменения количеств объектов
		NumberFoundedItemsChangedHandler[] handlers = new NumberFoundedItemsChangedHandler[0];
		
		// Handlers are looked up on every change, so ones created after Start are still notified.
		handlers = GS.FindObjs<NumberFoundedItemsChangedHandler>();
		
		for (int i = 0; i < handlers.Length; i++)
			handlers[i].OnNumberFoundedItemsChanged(mNumberFoundedObjects, mNumberSearchObjects);
	}

    public int GetNumberFoundedObjects()
    {
        return mNumberFoundedObjects;
    }

    public int GetTotalNumberSearchObjects()
    {
        return mNumberSearchObjects;
    }
	
	/// <summary>
	/// Событие, возникающее, когда время поиска истекло
	/// </summary>
	private void OnTimerCompleted ()
	{
		// The 3 second wait inside the coroutine delays the fail exit after time runs out.
		StartCoroutine(onTimerCompletedCor());
	}

    private IEnumerator onTimerCompletedCor()
    {
        yield return new WaitForSeconds(3);

        ExitSearchWithFail();
    }
	
	/// <summary>
	/// Выход с поиска с неудачей
	/// </summary>
	public void ExitSearchWithFail ()
	{
        // The fail and success exits differ only in resultState and needCountRecordTime; keep the
        // rest of the two in step.
        StoreInventoryController.Instance.HideAll();

        Utility.sm(GameMode.Common);

        RoomResultInfo roomResult = new RoomResultInfo
        {
            itemsFounded = mFoundedInfos.Count,
            itemsAlways = mNumberSearchObjects,
            resultState = RoomResultState.Fail,
            roomSearchTime = (int)Singleton<SearchRoomTimer>.GetSingleton(false).SearchTime,
        };

        // The result is stored in GS before the scene load so the main room can read it.
        GS.wasLastRoom = true;
		
		GS.SetLastRoom ( SearchRoomInfo.Instance.id );
		
		GS.currentRoomResult = roomResult;

        // Remaining seconds are read now, before the 3 second delay in cor_LoadMainRoom.
        GS.currentRoomResult.remainSeconds = Singleton<SearchRoomTimer>.GetSingleton(false).GetRemainSeconds();

        GS.currentRoomResult.roomName = Application.loadedLevelName;

        StartCoroutine(cor_LoadMainRoom());
	}

	
	/// <summary>
	/// Активировать случайную группу
	/// </summary>
	private void ActivateGroup ()
	{
		//Выбираем среди оставшихся групп
		int index = GroupInd ();
		
		//Объявляем активными объекты
		searchGroups[index].gameObject.SetActiveRecursively (true);

		// mActiveGroup must be set before its ActivateGroup call below.
		mActiveGroup = searchGroups[index];
		
		//Так как объекты рандомно активируются и деактивируются в каждой группе, мы собираем все, что активны
		SearchObject[] sos = mActiveGroup.ActivateGroup();
		mCurrentSearchObjects = sos;
		
		// The total is set before the first change event, so handlers see 0 of N at the start.
		mNumberSearchObjects = sos.Length;
		
		OnNumberFoundedObjectsChanged();
		
		for (int i = 0; i < sos.Length; i++)
			mNotFoundedInfos.Add (R.GetSearchObjectInfo(sos[i].id));


        // Info entries are appended to mNotFoundedInfos, so if this ran twice numberToFound would
        // include both groups.
        this.numberToFound = this.mNotFoundedInfos.Count;
		
		// Shows the first batch of targets, at most NUMBER_ACTIVE_OBJECTS.
		ActivateNextIndeces();
	}
	
	/// <summary>
	/// Индекс случайной группы, кроме Group0
	/// </summary>
	private int GroupInd ()
	{
		// Retries recursively until a group other than Group0 comes up; if Group0 is the only
		// group, this never returns.
		int number = GS.rndGen.Next() % searchGroups.Length;
		
		//Не выбираем 0 группу, она будет выбрана отдельно
		if (searchGroups[number].name != "Group0")
			return number;
		else 
			return GroupInd();
	}
	
	/// <summary>
	/// Активировать выбранную группу
	/// </summary>
	/// <param name='pGroupName'>
	/// P group name.
	/// </param>
	private void ActivateGroup ( string pGroupName ) 
	{		
		//Выбираем нулевую группу
		for (int i = 0; i < searchGroups.Length; i ++)
		{
			// Only the first group named Group0 is taken; if none exists, mActiveGroup stays null
			// and nothing is activated.
			if ( searchGroups[i].name == "Group0" )
			{
				mActiveGroup = searchGroups[i];
				break;
			}
		}
		
		//Активируем выбранную группу
		if ( mActiveGroup )
		{
			//Активируем объекты
			mActiveGroup.gameObject.SetActiveRecursively (true);
			
			//Так как объекты рандомно активируются и деактивируются в каждой группе, мы собираем все, что активны
			SearchObject[] sos = mActiveGroup.ActivateGroup();
			mCurrentSearchObjects = sos;
			
			mNumberSearchObjects = sos.Length;
			
			OnNumberFoundedObjectsChanged();
			
			for (int i = 0; i < sos.Length; i++)
				mNotFoundedInfos.Add (R.GetSearchObjectInfo(sos[i].id));


            this.numberToFound = this.mNotFoundedInfos.Count;
			
			ActivateNextIndeces();
		}
	}
	
	/// <summary>
	/// Активация следующих объектов поиска
	/// </summary>
	private void ActivateNextIndeces ()
	{
		// Fills the free active slots. For example, with 4 of 5 shown and 10 waiting, one target
		// is moved in.
		int neededCount = NUMBER_ACTIVE_OBJECTS - mActiveInfos.Count;
		
		// i holds the waiting count, so the loop never takes more than are waiting; on an empty
		// list it does nothing.
		for (int i = mNotFoundedInfos.Count, j = 0; j < System.Math.Min (neededCount, i); j++)
		{
			// Targets are taken from the front, in the order the group shuffle produced.
			SearchObjectInfo ii = mNotFoundedInfos[0];
			
			mNotFoundedInfos.RemoveAt(0);
			
			//Активируем на поиске
			Singleton<SearchList>.GetSingleton(false).Activate(ii);
			
			ActivateSearchObject(ii);
			
			mActiveInfos.Add(ii);
		}
	}
	
	/// <summary>
	/// Объект найден
	/// </summary>
	public void FoundInfo (string id)
	{
		// An id that is not active gives null; the null is still moved to mFoundedInfos and
		// counted as a find.
		SearchObjectInfo obj = GetActiveInfo(id);
		
		mActiveInfos.Remove(obj);
		mFoundedInfos.Add(obj);
		
		mNumberFoundedObjects++;
		
		OnNumberFoundedObjectsChanged();
		
        // A win is checked only after the found count is updated, so the last find ends the search
        // with no refill.
        if (!VerifyToWin()) ActivateNextIndeces();
        else ExitSearchWithSuccess();
	}
	
	/// <summary>
	/// Выход с поиска с успехом
	/// </summary>
	public void ExitSearchWithSuccess()
	{

        StoreInventoryController.Instance.HideAll();

        Utility.sm(GameMode.Common);
		
		// Only this exit sets needCountRecordTime.
		RoomResultInfo roomResult = new RoomResultInfo
		{
			itemsFounded = mFoundedInfos.Count,
			itemsAlways = mNumberSearchObjects,
			resultState = RoomResultState.Success,
			roomSearchTime = (int) Singleton<SearchRoomTimer>.GetSingleton(false).SearchTime,
			needCountRecordTime = true
		};
		
		GS.wasLastRoom = true;
		
		GS.SetLastRoom ( SearchRoomInfo.Instance.id );
		
		GS.currentRoomResult = roomResult;

        GS.currentRoomResult.remainSeconds = Singleton<SearchRoomTimer>.GetSingleton(false).GetRemainSeconds();

        GS.currentRoomResult.roomName = Application.loadedLevelName;



        StartCoroutine(cor_LoadMainRoom());
	}


    /// <summary>
    /// Загрузка основной комнаты с задержкой и выставлениением полупрозрачной текстуры
    /// </summary>
    private IEnumerator cor_LoadMainRoom()
    {
        // The dark overlay is created before the delay so the room is hidden while the level
        // loads.
        CreateTexture(true);

        yield return new WaitForSeconds(3.0f);

        string roomName = GS.currentEnterWindowInfo.RoomId.Trim();

        // Rooms r10 to r16 return to the MainRoom_OldGame scenes; all others go to MainRoom. HD
        // screens use the HD variant in both cases.
        if (roomName == "r10" || roomName == "r11" || roomName == "r12" || roomName == "r13" || roomName == "r14" || roomName == "r15" || roomName == "r16")
        {
            //Load old room
            if (!DeviceManager.isScreenHD())
                Application.LoadLevel("MainRoom_OldGame");
            else
                Application.LoadLevel("MainRoomHD_OldGame");
        }
        else
        {
            if (!DeviceManager.isScreenHD())
                Application.LoadLevel("MainRoom");
            else
                Application.LoadLevel("MainRoomHD");
        }
    }


    /// <summary>
    /// Создание полувпрозрачной текстуры для скрытия комнаты
    /// </summary>
    /// <param name="pCreateClockSprite">Создать ли спрайт с часами</param>
    private void CreateTexture(bool pCreateClockSprite)
    {
        //Создаем текстуру
        if (GameObject.Find("DarkTextureHint(Clone)") == null)
        {
            // The name check above depends on Unity adding "(Clone)" to instantiated objects, so
            // at most one overlay exists.
            GameObject pref = Resources.Load("DarkTextureHint", typeof(GameObject)) as GameObject;

            if (pref)
            {
                //Создаем экземпляр
                GameObject go = Instantiate(pref, new Vector3(0, 0, -495), Quaternion.identity) as GameObject;


                if (pCreateClockSprite)
                {
                    CreateClockSprite(go.transform);
                }

                if (DeviceManager.isScreenHD())
                {
                    // Doubles the overlay on HD screens, matching the HD scene choice in
                    // cor_LoadMainRoom.
                    go.transform.localScale = Vector3.one*2;
                }
            }
        }
    }

    /// <summary>
    /// Создание спрайта с часами
    /// </summary>
    /// <param name="parent"></param>
    private void CreateClockSprite ( Transform parent )
	{
		GameObject pref = Resources.Load("ClockSprite", typeof(GameObject)) as GameObject;
		
		if (pref)
		{
			//Создаем экземпляр
			GameObject go = Instantiate(pref) as GameObject;
			
			//Параметры
			go.transform.parent = parent;
			// Slightly negative local z puts the clock just in front of the overlay.
			go.transform.localPosition = new Vector3(0, 250, (float)-0.2);
			
		}
	}

	
	/// <summary>
	/// Получить уже активный объект из массива, если пользователь нашел объект
	/// </summary>
	private SearchObjectInfo GetActiveInfo (string id)
	{
		for (int i = 0; i < mActiveInfos.Count; i++)
		{
			if (mActiveInfos[i].ObjectId == id)
				return mActiveInfos[i];
		}
		
		return null;
	}

    private bool VerifyToWin()
    {
        // Win means every target in the pool has been found; the timer path ends the search with a
        // fail instead.
        if (this.mFoundedInfos.Count == this.numberToFound)
        {
            return true;
        }

        return false;
    }

	
	/// <summary>
	/// Активировать объект поиска на сцене
	/// </summary>
	private void ActivateSearchObject ( SearchObjectInfo so )
	{
		// Only the first scene object whose id matches is activated.
		for (int i = 0; i < mCurrentSearchObjects.Length; i ++)
		{
			if (mCurrentSearchObjects[i].id == so.ObjectId)
			{
				mCurrentSearchObjects[i].Activate(so);
				break;
			}
		}
	}

    public SearchObject FindActiveSearchObject()
    {
        // These lookups scan the whole scene, not only mCurrentSearchObjects.
        SearchObject[] ss = GS.FindObjs <SearchObject> ();

        for (int i = 0; i < ss.Length; i++)
        {
            if (ss[i].IsActive)
                return ss[i];
        }

        return null;
    }

    public SearchObject FindActiveSearchObjectWichNameStartsWith(string pStartName)
    {
        SearchObject[] ss = GS.FindObjs<SearchObject>();

        for (int i = 0; i < ss.Length; i++)
        {
            if (ss[i].IsActive && ss[i].name.StartsWith(pStartName))
                return ss[i];
        }

        return null;
    }

    public List<SearchObject> FindActiveSearchObjects()
	{
		SearchObject[] ss = GS.FindObjs <SearchObject> ();

        List<SearchObject> activeSo = new List<SearchObject>();
		
		for (int i = 0; i < ss.Length; i++)
		{
			if (ss[i].IsActive)
                activeSo.Add(ss[i]);
		}
		
		return activeSo;
	}

    /// <summary>
    /// Подсветка объекта на 5 секунд
    /// </summary>
    private IEnumerator highlightTarget(GameObject mTarget)
    {
        // Fallback grey, used if the target is already gone before highlighting starts.
        Color oldColor = new Color(0.59f, 0.59f, 0.59f);

        //Чтбы не было ошибок, если объект неожиданно уничтожен за 5 секунд, проверяем наличие mTarget
        if (mTarget)
        {
            //Увеличиваем яркость целевого объекта
            oldColor = mTarget.renderer.material.GetColor("_Color");
            // Full white for 5 seconds, then the saved colour is put back, but only if the object
            // still exists.
            mTarget.renderer.material.SetColor("_Color", new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f));
        }

        yield return new WaitForSeconds(5.0f);

        if (mTarget)
        {
            //Возвращаем оригинальную яркость объекта
            mTarget.renderer.material.SetColor("_Color", oldColor);
        }
    }

    /// <summary>
    /// Подсветка объекта
    /// </summary>
    public void HightlightTarget(GameObject target)
    {
       StartCoroutine( highlightTarget(target));
    }

    /// <summary>
    /// The three drops are rolled independently, 0.2 seconds apart. Silver comes with chance 0.3
    /// for 20, experience 0.3 for 2, energy 0.15 for 1.
    /// </summary>
    private IEnumerator cor_EmitLoot(Vector3 position)
    {
        //Контроллер эффектов
        if (Singleton<EffectsController>.GetSingleton())
        {
            //Вероятность выпадения денег
            if (Random.value <= mSilverProb) 
                Singleton<EffectsController>.GetSingleton().EmitMoney(position, mSilverCount, 3.0f);

            yield return new WaitForSeconds(0.2f);

            //Вероятность выпадения опыта
            if (Random.value <= mExpProb)
            Singleton<EffectsController>.GetSingleton().EmitExp(position, mExpCount, 3.0f);

            yield return new WaitForSeconds(0.2f);

            //Вероятность выпадения энергии
            if (Random.value <= mEnergyProb)
            Singleton<EffectsController>.GetSingleton().EmitEnergy(position, mEnergyCount, 3.0f);
        }
    }

    /// <summary>
    /// Эмиссия лута с задержкой
    /// </summary>
    /// <param name="position"></param>
    public void EmitLoot(Vector3 position)
    {
        StartCoroutine(cor_EmitLoot(position));
    }

    /// <summary>
    /// Drop chances are compared with Random.value, so they are in the range 0 to 1.
    /// </summary>
    private float mSilverProb = 0.3f;
    private int mSilverCount = 20;
    private float mExpProb = 0.3f;
    private int mExpCount = 2;
    private float mEnergyProb = 0.15f;
    private int mEnergyCount = 1;
}
