using UnityEngine;

/// <summary>
/// The gate list: the buttons under FloorList are gates 1, 2, ...; those up to the highest gate
/// reached are open, the rest locked. Tapping an open gate picks it and goes to the battle.
/// </summary>
public class ControllerChallege : MonoBehaviour
{
    public GameObject FloorList;

    public void FloorBind(bool bind)
    {
        int maxGate = ShopData.Instance.GetMaxGate();
        for (int i = 0; i < FloorList.transform.childCount; i++)
        {
            UIButton gate = FloorList.transform.GetChild(i).GetComponent<UIButton>();
            gate.SetControlState(i < maxGate ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
            if (bind)
            {
                gate.scriptWithMethodToInvoke = this;
                gate.methodToInvoke = "PlayGate";
                gate.Data = i + 1;
            }
        }
    }

    void PlayGate()
    {
        PlayerPrefs.SetInt("Gate", (int)UIManager.instance.FocusGameObject.GetComponent<UIButton>().Data);
        Application.LoadLevel("Loading");
    }
}
