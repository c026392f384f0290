/*
 * Empty MonoBehaviour that adds no fields or methods to its GameObject.
 */
using EazyTools.Services.Data;
using EazyTools.Services.Factory;
using EazyTools.Services.Pooling;
using UnityEngine;

namespace TalroDor.SloMoBoy
{
    public class DotweenCallBack : MonoBehaviour
    {
        
    }
}
