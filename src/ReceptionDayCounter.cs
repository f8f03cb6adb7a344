/*
 * Shows the count of ticked days followed by Prefix on a label, setting it at Start and refreshing
 * it on any game state change that happens while it is night.
 */
using UnityEngine;

public class ReceptionDayCounter : MonoBehaviour 
{
    public UILabel DayCounterFont;
    public string Prefix;

    void Awake()
    {
        Dranorel.Event.NamedDispatcher<Games.State.Type>.AddListener(Dranorel.Event.Name.GameStateChanged, GameStateChange);
    }

    void Start()
    {
        if (DayCounterFont == null)
        {
            Debug.LogError("The Day Counter Label is not attached to the ReceptionDayCounter script! (Located at Reception room prop obj)");
        }

        SetLabel();
    }

    void OnDestroy()
    {
        Dranorel.Event.NamedDispatcher<Games.State.Type>.RemoveListener(Dranorel.Event.Name.GameStateChanged, GameStateChange);
    }

    private void SetLabel()
    {
        // With 3 days and Prefix "Days" the label reads "3 Days".
        DayCounterFont.text = Dranorel.WTimer.DaysTicked.ToString() + " " + Prefix;
    }

    private void GameStateChange(Games.State.Type type)
    {
        if (Games.State.IsAtNight)
        {
            SetLabel();
        }
    }
}
