/*
 * Keeps a running integer total in an XML file and guards every read and write with a named mutex.
 * SaveIntValue adds its argument to the total that GetIntValue returns. It then writes the sum
 * into a RetryCount element under a Settings root, creating the file or element when absent.
 * GetIntValue returns 0 when the file or element is missing, and both methods catch and ignore
 * exceptions.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;

namespace CommonAPI
{
   public class UserOverviewOperations
    {
        /// <summary>
        /// The fixed name lets separate instances of this class share one lock.
        /// </summary>
        private Mutex m_objMutex = new Mutex(false, "MTXUO");
        public void SaveIntValue(int value)
        {
            try
            {
                m_objMutex.WaitOne();
                // GetIntValue waits on the same mutex, which a thread that already owns it can
                // re-enter. Example: a stored 5 plus a value of 3 saves 8.
                value += GetIntValue();

                XDocument m_xDoc;
                string m_strFilePath = PathHelper.GetTotalUsersInAllJobsFilePath();
                if (File.Exists(m_strFilePath))
                {
                    m_xDoc = XDocument.Load(m_strFilePath);
                }
                else
                {
                    m_xDoc = new XDocument(new XElement("Settings"));
                }

                XElement m_xelRetryCount = m_xDoc.Root.Element("RetryCount");
                if (m_xelRetryCount != null)
                {
                    m_xelRetryCount.Value = Convert.ToString(value);
                }
                else
                {
                    m_xDoc.Root.Add(new XElement("RetryCount", value));
                }

                m_xDoc.Save(m_strFilePath);

            }
            catch (Exception ex)
            {
            }
            finally
            {
                try
                {
                    // This releases the ownership taken by WaitOne above.
                    m_objMutex.ReleaseMutex();
                }
                catch (Exception ex) { }
            }
        }
        public int GetIntValue()
        {
            int m_intValue = 0;
            try
            {
                string m_strFilePath = PathHelper.GetTotalUsersInAllJobsFilePath();
                m_objMutex.WaitOne(); 
                XDocument m_xDoc;

                if (!File.Exists(m_strFilePath))
                {
                    return 0;
                }
                m_xDoc = XDocument.Load(m_strFilePath);
                // A missing element casts to null, which gives 0.
                m_intValue = ((int?)m_xDoc.Root.Element("RetryCount")).GetValueOrDefault();
                
                return m_intValue;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                try
                {
                    // If the path lookup throws before WaitOne, the mutex is not held, and
                    // ReleaseMutex's exception is ignored here.
                    m_objMutex.ReleaseMutex();
                }
                catch (Exception ex) { }
            }
            // This is reached only after a caught exception and returns 0.
            return m_intValue;
        }
    }
}
