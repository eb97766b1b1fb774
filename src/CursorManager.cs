/*
 * Locks and hides the system cursor, or frees and shows it; Init locks it and returns itself.
 */
using UnityEngine;

public class CursorManager
{
   public CursorManager Init()
   {
        SetLockMode(true);
        return this;
   }

   public void SetLockMode(bool mode)
   {
        Cursor.lockState = mode ? CursorLockMode.Locked : CursorLockMode.None;
        Cursor.visible = ! mode;
   }
}
