/*
 * Platform core service base class: every virtual method is a no-op or returns a fixed default
 * (empty strings from the string getters, false for CDKey support and Fastmark, true for the audit
 * switch), so subclasses override only their platform's calls. The one method with real logic is
 * CheckSignature, a coroutine that reads st.txt from streaming assets and compares its text
 * against GetSignature.
 */
using System.Collections;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine;
using System.Collections.Generic;

namespace Obdatec
{
    public abstract class CoreBase
    {
        public virtual void init()
        {
        }

        public virtual void UseCDKey(string dhm) { }

        public virtual bool CDKeyIsSupport() { return false; }

        public virtual void OpenActivityPage() { }
        public virtual void OpenActivityNotice() { }
        public virtual void OpenRank() { }
        public virtual void OpenUserAgreement() { }
        public virtual void OpenPrivacyPolicy() { }
        public virtual void OpenUserAgreementByWeb() { }
        public virtual void OpenUserAgreementNoCompany() { }
        public virtual void OpenFeedback() { }


        public virtual void SumbitRankData(string userId, int level, int score, int usedCoins, int leftCoins) { }

        public virtual void SetGameName(string gameName) { }

        public virtual string GetChannel() { return ""; }
        public virtual string GetPrjid() { return ""; }
        public virtual string GetAppid() { return ""; }
        public virtual string GetLsn() { return ""; }
        public virtual string GetUuid() { return ""; }
        public virtual string GetImsi() { return ""; }
        public virtual string GetImei() { return ""; }
        public virtual string GetSignature() { return ""; }
        public virtual string GetPackageName() { return ""; }
        public virtual string GetVerName() { return ""; }
        public virtual bool GetAuditSwitch() { return true; }
        public virtual string GetCustomSwitch(string key) { return ""; }
        /// <summary>
        /// url是打开的网页
        /// </summary>
        /// <param name="url"></param>
        public virtual void OpenInnerUrl(string url) { }
        public virtual void OpenDialogWeb(string url , string title) { }
        public virtual void OpenActivityWeb(string url, string title) { }
        
        public virtual void NotifyNotification(int id,string body, long fireDate,int unitInterval,Dictionary<string, string> userinfo) { }
        public virtual void CancleNotification(int id) { }
        public virtual void CancleNotificationAll() { }

        public virtual bool Fastmark() { return false; }
        public virtual void JumpComment() { }

        /// <summary>
        /// Must be driven as a coroutine, for example through StartCoroutine; when a signature
        /// exists, both callbacks must be non-null because they are invoked directly.
        /// </summary>
        public virtual IEnumerator CheckSignature(UnityAction successCall , UnityAction failCall)
        {
            Debug.Log("CheckSignature  ");
            string test = Application.streamingAssetsPath  + "/st.txt";
            // Read with UnityWebRequest because on some platforms, such as Android, streaming
            // assets sit inside the package and cannot be opened with plain file IO.
            UnityWebRequest request = UnityWebRequest.Get(test);
            yield return request.SendWebRequest();

            var sign = GetSignature();
            Debug.Log("CheckSignature : " + sign);
            // An empty signature, the base default, skips both callbacks, so the coroutine ends
            // without reporting either outcome.
            if (sign.Length > 0)
            {
                // Substring match, so the file may list several accepted signatures anywhere in
                // its text.
                if (!request.downloadHandler.text.Contains(sign))
                {
                    failCall();
                }
                else
                {
                    successCall();
                }
            }
        }
    }

}
