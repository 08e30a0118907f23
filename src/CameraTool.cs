/*
 * Binds a fixed array of camera buttons to the configured camera views and starts a camera
 * transition when one is pressed. Init labels and shows buttons in array order, one per view, so
 * button i stands for view i. OnCamButtonPressed relies on that order, using FindCambutton to turn
 * the sender back into a view index.
 */
using UnityEngine;

public class CameraTool: UIDialog 
{
	public Transform[] camButtons;
	
	public void Init(){
		if(AppManager.Instance.CameraSettings!= null){
			CameraViews cameraViews = AppManager.Instance.CameraSettings.CameraViews;
			
			// Hiding every button first keeps surplus buttons hidden. With three views and five
			// buttons, buttons 3 and 4 stay off, and views beyond the button count are ignored.
			for(int i=0;i< camButtons.Length;i++){
				camButtons[i].gameObject.SetActive(false);
			}
			
			int index = 0;
			foreach(CameraView cameraView in cameraViews.Items){
				if(index < camButtons.Length){
					camButtons[index].FindChild("Label").GetComponent<UILabel>().localizedText.Id = cameraView.ID;
					camButtons[index].gameObject.SetActive(true);
				}else{
					break;
				}
				index++;
			}
		}
	}
	
	public void CloseAction(){
		
		Close();
	}
	
	public void OnGamePlayCamButtonPressed()
	{
		GameplayManager.Instance.cameraManager.SwitchToPrimaryCamera();
	}
	
	public void OnCamButtonPressed(	GameObject 	sender ) {

		if(AppManager.Instance != null && AppManager.Instance.CameraSettings!=null && GameplayManager.Instance!= null){
			CameraView[] configCamViews 	= AppManager.Instance.CameraSettings.CameraViews.Items;
			
			
			int index = FindCambutton(sender);
				
			// A sender not found in camButtons gives -1, and a button past the last view is
			// ignored.
			if(index >= 0 && index < configCamViews.Length){
				CameraView view = configCamViews[index];
				GameplayManager.Instance.cameraManager.BeginTransition(view);
			}
		}
	}
	
	private int FindCambutton(GameObject obj){
		int index = 0;
		foreach(Transform camButton in camButtons){
			if(camButton.gameObject == obj){
				return index;
			}
			index++;
		}
		return -1;
	}

}
