using UnityEngine;

public class GameDef
{
    
}
