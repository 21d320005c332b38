/*
 * Handlers for the garage menu. The two buy methods trade 200 money on Brains.brain for one kit,
 * and the rest switch the visible panel, set a caption or play a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Garage : MonoBehaviour
{
    public Text type;
    public GameObject[] buttons;
    public AudioSource button;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BuyHealthKit()
    {
        // A purchase happens only when money covers the whole 200, so with 150 money nothing
        // changes.
        if (Brains.brain.money >= 200)
        {
            Brains.brain.healthkits++;
            Brains.brain.money -= 200;
        }
    }

    public void BuyRepairKit()
    {
        if (Brains.brain.money >= 200)
        {
            Brains.brain.repairkits++;
            Brains.brain.money -= 200;
        }
    }

    public void SetActive(GameObject go)
    {
        // Every entry in buttons is hidden first, so go stays visible even when it is one of them.
        foreach (var item in buttons)
        {
            item.SetActive(false);
        }

        go.SetActive(true);
    }

    public void SetText(string name)
    {
        type.text = name;
    }

    public void ButtonPressed()
    {
        button.Play();
    }
}
