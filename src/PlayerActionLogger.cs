using UnityEngine;
using System.Collections.Generic;

public class PlayerActionLogger : MonoBehaviour
{
    private List<string> actionLogs = new List<string>();

    [System.Serializable]
    public class PlayerAction
    {
        public string actionType;  // Ex: "Attack", "Block", "Jump"
        public Dictionary<string, object> context; // Any specific context for the action
        public string result;  // "Success" or "Failure"
    }

    // This list stores all actions the player takes during their turn
    private List<PlayerAction> playerActions = new List<PlayerAction>();
}
