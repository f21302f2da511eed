/*
 * Shows this panel only the first time it is enabled: that enable clears the stored
 * showSigeAnimation flag, so every later enable hides it. IsPlaySigeAimation tells other code
 * whether the panel is still showing, and a click ends it.
 */
using UnityEngine;

public class SigeAnimationPanel : MonoBehaviour {
		 [HideInInspector]
		 public bool IsPlaySigeAimation=true;
		 void OnEnable (){
				  if(KeychainPrefs.GetInt("showSigeAnimation", 1) == 1){
							   this.gameObject.SetActive(true);
							   KeychainPrefs.SetInt ("showSigeAnimation", 0);
							   IsPlaySigeAimation=true;
					  }else{
							 this.gameObject.SetActive(false);
							 IsPlaySigeAimation=false;
					   }
		  }

		  public void SetPlayerAnimation(){
			 this.gameObject.SetActive(false);
			IsPlaySigeAimation=false;
		  }

		  void OnClick (){
					 SetPlayerAnimation ();
		  }

}
