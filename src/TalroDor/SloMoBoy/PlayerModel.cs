/*
 * Empty MonoBehaviour, so attaching it adds no fields or behavior.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;


namespace TalroDor.SloMoBoy
{
    public class PlayerModel : MonoBehaviour
    {
        
    }
}
