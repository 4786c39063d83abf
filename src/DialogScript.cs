/*
 * Shows the mission text for the current level in a dialog and then closes it on a timer.
 * showDialog() picks one of fifteen texts from GameConstants.activeLevel. After a delay, scaleDown
 * sets the Animator's "complete" bool and later hideDialog deactivates the object. The string
 * overload shows any text, cancelling pending timers first so an earlier schedule cannot close it
 * too soon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DialogScript : MonoBehaviour {

	public  Text dialogText;
	public GamePlayManager gpm;
	// Use this for initialization
	void Start () {
		
	}
	public void showDialog(){
		
		// A level outside 1–15 leaves the previous text in place but still starts the close timer.
		switch(GameConstants.activeLevel){
		case 1:
			dialogText.text = "有些机器人正在破坏城市，阻止他们!";
			break;
		case 2:
			dialogText.text = "在市中心阻止两个机器人的行动，然后再去屋顶阻止寒冰怪兽。";
			break;
		case 3:
			dialogText.text = "前往目的地阻止两个机器人破坏城市!然后再去屋顶阻止剩余的两个机器人。";
			break;
		case 4:
			// Levels 4 and 7 have no single enemy target, so the three guide arrows are hidden.
			gpm.arrow [0].gameObject.SetActive (false);
			gpm.arrow [1].gameObject.SetActive (false);
			gpm.arrow [2].gameObject.SetActive (false);
			dialogText.text = "有人偷了你的英雄的手机，摧毁3辆车让你的英雄冷静下来!";
			break;
		case 5:
			dialogText.text = "在你的英雄再次发疯之前，让他去城外冷静下来!";
			break;
		case 6:
			dialogText.text = "机器人正在摧毁城市，去两个不同的地方阻止它们！";
			break;
		case 7:
			gpm.arrow [0].gameObject.SetActive (false);
			gpm.arrow [1].gameObject.SetActive (false);
			gpm.arrow [2].gameObject.SetActive (false);
			dialogText.text = "在城里随便驾驶一辆车，然后撞毁另外两辆车，直到它们爆炸!";
			break;
		case 8:
			dialogText.text = "阻止四个造成城市混乱的寒冰怪兽！";
			break;
		case 9:			
			dialogText.text = "两个帮派正在市中心厮杀，阻止他们!";
			break;
		case 10:
			dialogText.text = "一只愤怒的机器大猩猩逃出了科学实验室，赶紧阻止它!";
			break;
		case 11:
			dialogText.text = "有六名匪徒在抢劫大型商场!阻止他们!";
			break;
		case 12:
			dialogText.text = "怪兽蜘蛛正在对城市造成巨大的破坏，去阻止它们!";
			break;
		case 13:			
			dialogText.text = "火魔已经控制了匪帮成员并且对城市造成了破坏，阻止他!";
			break;
		case 14:
			dialogText.text = "一些愤怒的机器大猩猩正在大饭店的屋顶上破坏，阻止他们!";
			break;
		case 15:
			dialogText.text = "你所有的敌人都联合起来反对你，击败他们!";
			break;
		}
		// The dialog stays up for 5.5 seconds, and it is deactivated 1.2 seconds after the close
		// animation starts.
		Invoke ("scaleDown", 5.5f);
	}
	public void scaleDown(){
		this.gameObject.GetComponentInChildren<Animator> ().SetBool ("complete",true);
		Invoke ("hideDialog", 1.2f);
	}
	public void showDialog(string textToShow){
		this.gameObject.SetActive (true);
		this.dialogText.text = textToShow;
		// The "complete" bool is cleared first so a dialog that is still closing plays open again.
		this.gameObject.GetComponentInChildren<Animator> ().SetBool ("complete",false);
		CancelInvoke ("scaleDown");
		CancelInvoke ("hideDialog");
		Invoke ("scaleDown", 4.2f);
	}
	public void hideDialog(){
		this.gameObject.SetActive(false);
	}
}
