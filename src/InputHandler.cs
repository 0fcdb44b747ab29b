/*
 * Turns mouse input into grid actions. A press raycasts in 2D under the cursor and either presses
 * the GamePiece it hits or, when a UIscript power-up flag is set, clears pieces and spends one
 * charge. The release turns the drag direction into a code from 1 to 4 for ReleasePiece.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour {

    public GamePiece pressedpiece;
    private Vector2 pos1;
    private Vector2 pos2;
    public UIscript ui;

    // Update is called once per frame
    void Update()
    {


        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction * 100, Color.red);

        if (Input.GetMouseButtonDown(0))
        {
            pos1 = Input.mousePosition;
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit)
            {
                 pressedpiece = hit.transform.gameObject.GetComponent<GamePiece>();

                    // DestroyMatch is tested before DestroyPiece, so if both flags are set only
                    // the match clear runs and the hammer flag stays set for the next press.
                    if (ui.DestroyPiece == false && ui.DestroyMatch == false)
                    {
                        pressedpiece.grid.PressPiece(pressedpiece);
                    }

                    else if (ui.DestroyMatch == true)
                    {
                        pressedpiece.grid.ClearAllSameFruits(pressedpiece);
                        // The charge is spent and the flag reset here, so one power-up covers
                        // exactly one press.
                        ui.TOTALCOLOR--;
                        ui.DestroyMatch = false;
                    }

                    else if (ui.DestroyPiece == true)
                    {
                        pressedpiece.GridRef.ClearPiece(pressedpiece.X, pressedpiece.Y);
                        ui.TOTALHAMMER--;
                        ui.DestroyPiece = false;
                    }

                
            }
        }

        // pressedpiece is also set in the power-up modes, so ReleasePiece still runs after those
        // presses.
        if (Input.GetMouseButtonUp(0) && pressedpiece != null)
        {
            pos2 = Input.mousePosition;

            // The angle is measured between the reversed drag and screen up. A downward drag gives
            // about 0 and sends 3, and an upward drag gives about 180 and sends 4. Anything
            // between sends 2 for a rightward drag and 1 for a leftward one.
            float angle = Vector2.Angle(pos1 - pos2, Vector2.up);

            if (angle <= 45)
            {
                pressedpiece.grid.ReleasePiece(3);
            }
            if (angle > 45 && angle <= 135)
            {
                if (pos2.x > pos1.x)
                {
                    pressedpiece.grid.ReleasePiece(2);
                }
                if (pos2.x < pos1.x)
                {
                    pressedpiece.grid.ReleasePiece(1);
                }
            }
            if (angle > 135)
            {
                pressedpiece.grid.ReleasePiece(4);
            }
            pressedpiece = null;
        }
    }
}
