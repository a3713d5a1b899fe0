using System;
using System.Runtime.InteropServices;
using System.Collections;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace WMPLib
{
    internal sealed partial class IWMPCustomSliderCtrlEvents_EventProvider
    {
        // The player's event source, the slider connection point found by Init, and the advised
        // sinks. The point and the list are null together: before the first add and after the last
        // remove.
        private ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private ComTypes.IConnectionPoint m_ConnectionPoint;
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Unadvises every sink still listed and releases the connection point. Dispose runs it
        /// through reflection; the player may already be gone, so every failure is swallowed.
        /// </summary>
        ~IWMPCustomSliderCtrlEvents_EventProvider()
        {
            try
            {
                lock (this)
                {
                    if (m_ConnectionPoint != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            IWMPCustomSliderCtrlEvents_SinkHelper helper = (IWMPCustomSliderCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        }
                        if (Marshal.IsComObject(m_ConnectionPoint))
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
