/*
 * Opening the password popup offers chat S7024 after the base opening.
 */
using UnityEngine;

public class M6PasswordPop : PopBase
{
    public override void Open()
    {
        base.Open();
        GameFactory.CanStartChat("S7024");
    }
}
