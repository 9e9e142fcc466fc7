/*
 * Runs a timed loading screen: six seconds after start the progress text appears, Update raises it
 * at random until 100, then the screen fades back and loads the CAI scene.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {
	public	GameObject	jindutiao;			//进度条
	public	UnityEngine.UI.Image bejing;				//背景
	private	int	jindu;						//进度
	private	bool	tizhi=true;				//停止
	// Use this for initialization
	void Start () {
		Cursor.visible=false;
		StartCoroutine(logo());
		Screen.SetResolution(1280,720,Screen.fullScreen);
		bejing.CrossFadeAlpha(0f,0.5f,true);
	}
	
	IEnumerator	logo(){						//等待
		yield	return	new	WaitForSeconds(6f);
		jindutiao.SetActive(true);
		
	}
	
	IEnumerator	zairucai(){				//载入场景 
		jindutiao.GetComponent<UnityEngine.UI.Text>().CrossFadeAlpha(0f,0.5f,true);
		bejing.CrossFadeAlpha(1f,0.5f,true);
		yield	return	new WaitForSeconds(1f);
		Application.LoadLevel("CAI");
	}
	// Update is called once per frame
	void Update () {
		if(jindutiao.activeSelf){
			if(tizhi){
				// Range over ints excludes 5, so tu is 0 to 4; only 4 becomes 1, so about one
				// frame in five adds a percent.
				int	tu=Random.Range(0,5);
				if(tu<=3){
					tu=0;
				}else	if(tu>3){
					tu=1;
				}
				jindu+=tu;
				if(jindu>=100){
					jindu=100;
					tizhi=false;
					StartCoroutine(zairucai());
				}
				jindutiao.GetComponent<UnityEngine.UI.Text>().text=jindu.ToString()+"%";
			}
		}
	}
}
