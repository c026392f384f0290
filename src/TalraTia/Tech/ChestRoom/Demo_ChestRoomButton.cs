/*
 * A demo hook whose ShowChestRoom asks RVWrapper to show the "ChestRoom" module directly, without
 * checking keys.
 */
using UnityEngine;
using TalraTia.Tech.RVModules;

namespace TalraTia.Tech.ChestRoom
{
    public class Demo_ChestRoomButton : MonoBehaviour
    {
        public void Start()
        {
           
        }

        public void ShowChestRoom()
        {
            RVWrapper.Instance.Show("ChestRoom");
        }
    }

}
