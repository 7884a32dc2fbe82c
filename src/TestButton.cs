/*
 * Keyboard test input. Each frame the first of "left", "right", "up", "down" and "new" pressed
 * moves the board or starts a new one, and the else-if chain runs at most one action per frame.
 */
using UnityEngine;
using SyreVik.Framework;

public class TestButton : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
    }

    void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Each name must be defined in the Input Manager, since Unity throws for an undefined
        // button.
        if (Input.GetButtonDown("left"))
        {
            GameManager.GetFramework<BoardManager>().MoveLeft();
        }
        else if (Input.GetButtonDown("right"))
        {
            GameManager.GetFramework<BoardManager>().MoveRight();
        }
        else if (Input.GetButtonDown("up"))
        {
            GameManager.GetFramework<BoardManager>().MoveUp();
        }
        else if (Input.GetButtonDown("down"))
        {
            GameManager.GetFramework<BoardManager>().MoveDown();
        }
        else if (Input.GetButtonDown("new"))
        {
            GameManager.GetFramework<BoardManager>().NewBoard();
        }
    }
}
