namespace WMPLib
{
    public sealed partial class IWMPCustomSliderCtrlEvents_SinkHelper
    {
        // The Advise cookie of this sink; 0 until the provider has advised it.
        public int m_dwCookie;

        // The handler of the one event this sink was advised for; the others stay null.
        public IWMPCustomSliderCtrlEvents_ondragbeginEventHandler m_ondragbeginDelegate;
        public IWMPCustomSliderCtrlEvents_ondragendEventHandler m_ondragendDelegate;
        public IWMPCustomSliderCtrlEvents_onpositionchangeEventHandler m_onpositionchangeDelegate;
    }
}
