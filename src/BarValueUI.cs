/*
 * Sizes a UI bar every frame from the player's health or stamina, chosen by the isHealth flag.
 * Start resets the bar to position zero and width 100. Update then sets the width to the current
 * value and shifts the bar left by half the missing amount.
 */
using UnityEngine;

public class BarValueUI : MonoBehaviour
{

    [SerializeField] private Player player;
    private RectTransform barRectTransfrom;
    [SerializeField] private bool isHealth;
    void Start()
    {
        barRectTransfrom = GetComponent<RectTransform>();
        SetImagePosition(new Vector2(0, 0));
        SetImageWidth(100);
    }

  
    void Update()
    {
        if(isHealth)
        {
            VariableUpdater(player.maxHealth, player.currentHealth);
        }
        else if(!isHealth)
        {
            VariableUpdater(player.maxStamina, player.currentStamina);
        }
    }

    void VariableUpdater(float _maxValue, float _currentValue)
    {
        // Example: max 100 and current 60 give a missing value of 40, so the width becomes 60 and
        // the bar moves 20 to the left.
        float missingValue = _maxValue - _currentValue;
        SetImageWidth(_maxValue - missingValue);
        SetImagePosition(new Vector2(-(missingValue / 2), 0));

    }
    void SetImagePosition(Vector2 _position)
    {
        barRectTransfrom.anchoredPosition = _position;
    }
    void SetImageWidth(float _width)
    {
        Vector2 barSizeDelta = barRectTransfrom.sizeDelta;
        barSizeDelta.x = _width;
        barRectTransfrom.sizeDelta = barSizeDelta;
    }
}
