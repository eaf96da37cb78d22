/*
 * One opponent's setup data: starting hearts, two sprites and a name.
 */
using UnityEngine;

public class OpponentData : ScriptableObject
{
    public int startingHearts;
    public Sprite portrait;
    public Sprite nameXino;
    public string nameRomaji;
}
