/*
 * Paged rules panel that slides between pages with TweenPosition. showInfo resets to page 0 and
 * parks the rest off screen. btLeft and btRight move curentIndex around four pages, sliding the
 * old page out while the new one comes in from the opposite side.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 108,114

public class InfoSlotMachine : MonoBehaviour
{

	public List<GameObject>listPage;
	int curentIndex;
    void Start()
    {

    }
    void Update()
    {

    }
    /*events*/
    public void GotoMainGame()
    {
		this.gameObject.SetActive(false);
		SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(true);

    }
	public void showInfo(){
		this.gameObject.SetActive(true);
		SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(false);
		curentIndex = 0;
		for (int i = 0; i < listPage.Count; i++) {
			if(i == 0){
				listPage[i].SetActive(true);
				listPage[i].transform.localPosition = new Vector3(0,listPage[i].transform.localPosition.y,0);
			}else{
				// Pages other than the first sit far right at x 10000 and stay inactive until
				// moveObj shows them.
				listPage[i].transform.localPosition = new Vector3(10000,listPage[i].transform.localPosition.y,0);
				listPage[i].SetActive(false);
			}
		}

	}

	public void btLeft(){
		int lastIndex = curentIndex;
		// Adding 3 mod 4 steps back with wrap, e.g. 0 becomes 3; listPage needs at least four
		// pages.
		curentIndex = (curentIndex + 3)%4;
		// Left moves pages rightwards: the old page goes from 0 to 1250 and the new one enters
		// from -1250, keeping each page's y.
		moveObj(lastIndex, new Vector3(0,listPage[lastIndex].transform.localPosition.y,0),new Vector3(1250,listPage[lastIndex].transform.localPosition.y,0),0.5f);
		moveObj(curentIndex, new Vector3(-1250,listPage[curentIndex].transform.localPosition.y,0),new Vector3(0,listPage[curentIndex].transform.localPosition.y,0),0.5f);
	}

	public void btRight(){
		int lastIndex = curentIndex;
		curentIndex = (curentIndex + 1)%4;
		moveObj(lastIndex,new Vector3(0,listPage[lastIndex].transform.localPosition.y,0),new Vector3(-1250,listPage[lastIndex].transform.localPosition.y,0),0.5f);
		moveObj(curentIndex, new Vector3(1250,listPage[curentIndex].transform.localPosition.y,0),new Vector3(0,listPage[curentIndex].transform.localPosition.y,0),0.5f);
	}

	public void moveObj(int index, Vector3 vtStart, Vector3 vtEnd,float timeMove){
		TweenPosition tweenPos = listPage[index].GetComponent<TweenPosition>();
		listPage[index].SetActive(true);
		tweenPos.to = vtEnd;
		tweenPos.from = vtStart;
		tweenPos.duration = timeMove;
		tweenPos.ResetToBeginning();
		tweenPos.PlayForward();

	}

}
