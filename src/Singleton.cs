using UnityEngine;

/// <summary>
/// Singleton class for migrating Monobehavior to foolow Singleton patterns
/// 
/// using.
/// 
/// 1. Create class as inheriting from Singleton for example.
/// 
/// public class MyClass : Singleton<MyClass> {}
/// 
/// 2. Use 
/// 
/// MyClass.GetSingleton().SomeMethod or MyClass.GetSingleton(true).SomeMethod
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
     private static T ms_Singleton;

     /// <summary>
     /// The found or created instance is cached. A destroyed one is looked up again.
     /// </summary>
     public static T GetSingleton(bool createIfNotExist)
     {

          if (!ms_Singleton)
          {
               ms_Singleton = (T)FindObjectOfType(typeof(T));

          }

          // When the scene has no T and one is asked for, a new GameObject named QUEST_CONTROLLER_V2
          // with T attached is made and cached.
          if (!ms_Singleton && createIfNotExist)
          {
               var gameObj = new GameObject("QUEST_CONTROLLER_V2", typeof(T));
               ms_Singleton = gameObj.GetComponent<T>();
          }


          return ms_Singleton;
     }

     public static T GetSingleton()
     {
          return GetSingleton(false);
     }


}
