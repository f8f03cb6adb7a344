/*
 * Holds four symptom labels and four icons. Deactivate hides all eight, and GetLabel and GetSprite
 * map index 0 to 3 to First through Fourth. Any other index returns null, so callers must stay
 * within 0 to 3.
 */
using UnityEngine;

public class SymptomLists : MonoBehaviour {

	public UILabel First;
	public UILabel Second;
	public UILabel Third;
	public UILabel Fourth;

	public UISprite SFirst;
	public UISprite SSecond;
	public UISprite SThird;
	public UISprite SFourth;

	public void Deactivate() {
		First.gameObject.SetActive(false);
		Second.gameObject.SetActive(false);
		Third.gameObject.SetActive(false);
		Fourth.gameObject.SetActive(false);
		SFirst.gameObject.SetActive(false);
		SSecond.gameObject.SetActive(false);
		SThird.gameObject.SetActive(false);
		SFourth.gameObject.SetActive(false);
	}

	public UILabel GetLabel(int i) {
		switch(i) {
			case 0:
			return First;
			case 1:
			return Second;
			case 2:
			return Third;
			case 3:
			return Fourth;
		}
		return null;
	}

	public UISprite GetSprite(int i) {
		switch(i) {
			case 0:
			return SFirst;
			case 1:
			return SSecond;
			case 2:
			return SThird;
			case 3:
			return SFourth;
		}
		return null;
	}
}
