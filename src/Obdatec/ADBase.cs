/*
 * Ad backend base class whose virtual methods do nothing or return fixed defaults, so a platform
 * subclass overrides only the calls it supports.
 */
namespace Obdatec
{
    public abstract class ADBase
    {
        public virtual void init()
        {
        }
        public virtual void OpenAd(string adName) { }
        public virtual void OpenAd(string adName,int width,int height,int x,int y) { }
        public virtual void CloseAd(string adName) { }
        /// <summary>
        /// Defaults to true for any name, including null or empty.
        /// </summary>
        public virtual bool IsAdReady(string adName){return true;}
        public virtual bool IsAdBeOpenInLevel(string adName, int level) { return true; }

        public virtual string GetAdPositionParam(string adName, string param) { return ""; }
        public virtual bool IsAdTypeExist(string adType) {return true;}

        public virtual int GetVideoLimitOpenNum() { return 0; }
    }
}
