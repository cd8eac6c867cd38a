/*
 * Opens the energy-tree window when the tapped object is this tree, filling it with
 * EnergyWoodController's level and energy figures. Outside the tutorial any tree responds; during
 * the tutorial only Tree1 does, and opening it moves the tutorial to the upgrade-button stage. On
 * non-HD screens the window is scaled to half size.
 */
using UnityEngine;

public class ClickOnTree : MonoBehaviour {
    void OnEnable() {
        this.SafeTapReceiver().SetTapAction(onTouch);
    }

    void onTouch(Vector2 position) {
        if(!TutorialController.TutorialEnabled()){
            if(Utility.MCObjName(position) == gameObject.name) {
                int treeLevel,treeEnergy,treeMaxEnergy;
              
                Singleton<EnergyWoodController>.GetSingleton().GetTreeInfo(gameObject.name,out treeLevel,out treeEnergy,out treeMaxEnergy);
                GameObject window = (GameObject)Instantiate(Resources.Load("TreeWindowHD") as GameObject);
                if (!DeviceManager.isScreenHD())
                {
                    window.transform.localScale = Vector3.one / 2;
                    
                }
                else
                {
                    window.transform.localScale = Vector3.one;
                }
                window.GetComponent<EnergyTreeWindow>().Setup(gameObject.name, treeLevel, treeEnergy, treeMaxEnergy);
            }
        }
         // This is a separate if rather than an else, but the first branch needs the tutorial off
         // and this one needs it on, so at most one window opens per tap.
         if (TutorialController.TutorialEnabled() && Utility.MCObjName(position) == "Tree1" && gameObject.name == "Tree1")
        {
            string nameTree = "Tree1";
            
            int treeLevel, treeEnergy, treeMaxEnergy;

            Singleton<EnergyWoodController>.GetSingleton().GetTreeInfo(nameTree, out treeLevel, out treeEnergy, out treeMaxEnergy);
            GameObject window = (GameObject)Instantiate(Resources.Load("TreeWindowHD") as GameObject);
            if (!DeviceManager.isScreenHD())
            {
                window.transform.localScale = Vector3.one / 2;

            }
            else
            {
                window.transform.localScale = Vector3.one;
            }
            window.GetComponent<EnergyTreeWindow>().Setup(nameTree, treeLevel, treeEnergy, treeMaxEnergy);

            Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.CLICK_ON_UPGRADE_BUTTON);
        }
    }

}
