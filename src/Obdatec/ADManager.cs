using System;
using System.Collections.Generic;
using UnityEngine;
using Obdatec.Extend;

namespace Obdatec
{

	public class ADManager : MonoSingleton<ADManager , ADBase>
	{
		public void init()
		{

		}
        Dictionary<string, Action<bool>> callbacksByAdName = new Dictionary<string, Action<bool>>();
        void AddCallBackFun(string adName,Action<bool> callBackFun)
        {
            if (callBackFun == null)
                throw new Exception("AddCallBackFun callBackFun is null !");

            if (callbacksByAdName.ContainsKey(adName))
            {
                callbacksByAdName[adName] += callBackFun;
            }
            else
            {
                callbacksByAdName.Add(adName, callBackFun);
            }
        }
		public void OpenAd(string adName, Action<bool>  callBackFun = null)
		{
            if (callBackFun != null)
                AddCallBackFun(adName, callBackFun);
            Platform.OpenAd(adName);

        }
        public void OpenAd(string adName,int width,int height,int x,int y)
		{
        }
        public void OpenAd(string adName, int width, int height, int x, int y, int WINSIZE_Width, int WINSIZE_Height)
        {
            int fWidth = width * Screen.width / WINSIZE_Width;
            int fHeight = height * Screen.height / WINSIZE_Height;
            int xx = x * Screen.width / WINSIZE_Width;
            int yy = y * Screen.height / WINSIZE_Height;
            OpenAd(adName, fWidth, fHeight, xx, yy);

        }
		public void CloseAd(string adName)
		{
		}
		public bool IsAdReady(string adName)
		{
            return true;
        }

        public bool IsAdBeOpenInLevel(string adName, int level)
        {
#if UNITY_IPHONE
            return false;
#else
            return false;
#endif
        }
        public void VideoCallBack(string param)
        {
            var item = param.Split('#');
            var adName = item[0];
            if (adName != "banner")
            {
                Sound.SoundOpen();
            }
            var state = Convert.ToBoolean(item[1]);


            Debug.Log(string.Format("=================  VideoCallBack  {0}    {1}", adName, state));
            if (callbacksByAdName.ContainsKey(adName))
            {
                callbacksByAdName[adName](state);
                callbacksByAdName[adName] = null;
                callbacksByAdName.Remove(adName);
                if (adName != "banner" && state)
                {
                    Debug.Log(string.Format("=================  TJCustomEvent  {0}    {1}", adName, state));
                }
            }
        }
        public string GetAdPositionParam(string adName, string param)
        {
            return "";
        }
        public bool IsAdTypeExist(string adName)
        {
            return false;
        }
        public int GetVideoLimitOpenNum()
        {
            return 0;
        }
        public void ShowToast(string _data)
        {
            Debug.Log(_data);
        }

        GameObject toastGo;
	}
}
