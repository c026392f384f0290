/*
 * Empty MonoBehaviour with no fields or methods, so attaching it adds no behavior.
 */
using TalroDor.SloMoBoy;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TalroDor.Sounds;

namespace TalroDor.SloMoBoy
{
    public class GroundParent : MonoBehaviour
    {
    }
}
