using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Xml.Serialization;

namespace Alvolia
{
    [Serializable]
    public abstract class Scanner 
    {
        protected List<string> ExcludedList = new List<string>();

        protected Scanner()
        {
            // Defaults: raise an event on every 20th item and pause 40 ms in Sleep.
            EventOnEvery = 20;
            SleepTime = 40;
        }

        #region Events

            #region OnItemCollected

        public event ScannerItemCollectedDelegate ItemCollected;
        
        #endregion
            #region OnScanCompleted

        public event ScannerCompletedDelegate ScanCompleted;

            #endregion
        #endregion

        public bool Scanned { get; set; }
        public bool Checked { get; set; }

        public bool ScannedAndChecked
        {
            get
            {
                return Scanned && Checked;
            }
        }
        public long EventOnEvery { get; set; }
        public int SleepTime { get; set; }
        protected long EventCount { get; set; }

        protected bool AllHasToBeDeleted
        {
            // True only after a scan, when every found item is selected. CountSelected defaults to
            // Count, so unless it is overridden this follows Scanned alone.
            get { return Scanned && Count == CountSelected(); }
        }
        public abstract int Count { get; }

       public abstract int Delete();

       public virtual bool Analyse()
        {
            Scanned = true;
            return true;

        }

        public virtual void Clear()
        {
            Scanned = false;
        }

        protected bool OnItemCollected(int count)
        {
            // With no subscriber this returns true. Otherwise the handler's return value is passed
            // back to the scanner.
            return ItemCollected==null || ItemCollected(this, count );
        }

        private void OnScanCompleted()
        {
            if (ScanCompleted != null)
            {
                ScanCompleted(this);
            }
        }
        
        public bool Scan()
        {
            // ScanCompleted is raised whether Analyse returns true or false, and its result is
            // still returned afterwards.
            bool ret = Analyse();
            OnScanCompleted();
            return ret;
        
        }

        public bool ShouldSkipEvent
        {
            get
            {
                // Each read counts as a call, so reading this property twice advances the counter
                // twice. EventOnEvery must not be zero, or the modulo throws
                // DivideByZeroException. With the default of 20, every 20th read returns false and
                // all others return true.
                EventCount++;
                return EventCount % EventOnEvery != 0;
            }
        }

        protected static string SerializeName(string folder, string filename)
        {
            return Path.Combine(folder,filename);
        }

        public abstract string SerializeFileName { get; }

        public void DeleteSerializedFile()
        {
            try
            {
                File.Delete(SerializeFileName);
            }
            catch (Exception e)
            {
                Util.Logger.Write("Can't delete file", e.Message);
            }
        }

        public void Serialize()
        {
            try
            {
                DESCryptoServiceProvider des = Util.CryptoTools.Crypto.DesCryptoServiceProvider;

                // FileMode.Create replaces any earlier state file. Errors are logged and not
                // rethrown, so a failed save leaves the caller unaware.
                using(FileStream fs = new FileStream(SerializeFileName, FileMode.Create))
                using(CryptoStream cs = new CryptoStream(fs,des.CreateEncryptor(des.Key,des.IV), CryptoStreamMode.Write))
                {
                    
                    // XmlSerializer is built for the runtime subclass type, so the subclass's
                    // public read/write properties are written as well.
                    XmlSerializer s = new XmlSerializer(GetType());
                    s.Serialize(cs, this);
                    
                }
            }
            catch (Exception e)
            {
                Util.Logger.Write(e);
            }
        }

        public abstract List<Util.LocalRecords> Rezultati { get; }

        public virtual int CountSelected()
        {
            return Count;
        }

        public virtual int GetCountBeforeScan()
        {
            return 0;
        }

        public string CountString
        {
            get
            {
                // "---" is shown before a scan instead of a count of zero.
                return !Scanned ? "---" : Convert.ToString(Count);
            }
        }

        public void Sleep()
        {

                Thread.Sleep(SleepTime);
            
        }

        public long GetEventOnEvery()
        {
            return EventOnEvery;
        }

        public virtual void CheckAll()
        {
        }
    }
}
