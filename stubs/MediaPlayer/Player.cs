// Stands in for the media player's COM object as its event source: an IConnectionPointContainer
// whose connection points keep the sinks advised on them, and a Fire call that plays the player's
// part by calling an event on every advised sink of that event interface (the core and slider
// event providers' sinks, the control's event multicaster).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace MediaPlayer
{
    /// <summary>The player object: one connection point per event interface asked for.</summary>
    public class Player : IConnectionPointContainer
    {
        private Dictionary<Guid, ConnectionPoint> m_dictPoints = new Dictionary<Guid, ConnectionPoint>();

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            ConnectionPoint point;
            if (!m_dictPoints.TryGetValue(riid, out point))
            {
                point = new ConnectionPoint(this, riid);
                m_dictPoints.Add(riid, point);
            }
            ppCP = point;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calls the event on every sink that implements the event interface T, over a copy of
        /// the sink lists, so a handler may add or remove handlers while the event is fired.
        /// </summary>
        public void Fire<T>(Action<T> fire) where T : class
        {
            List<object> lstSinks = new List<object>();
            foreach (ConnectionPoint point in m_dictPoints.Values)
                lstSinks.AddRange(point.Sinks);
            foreach (object sink in lstSinks)
            {
                T events = sink as T;
                if (events != null)
                    fire(events);
            }
        }
    }

    /// <summary>A connection point: keeps each advised sink under its own cookie.</summary>
    public class ConnectionPoint : IConnectionPoint
    {
        private Player m_objPlayer;
        private Guid m_guidInterface;
        private SortedDictionary<int, object> m_dictSinks = new SortedDictionary<int, object>();
        private int m_iLastCookie;

        public ConnectionPoint(Player player, Guid riid)
        {
            m_objPlayer = player;
            m_guidInterface = riid;
        }

        /// <summary>The advised sinks, in the order they were advised.</summary>
        public ICollection<object> Sinks
        {
            get { return m_dictSinks.Values; }
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            // Cookies start at 1; the sinks take 0 for "not advised".
            pdwCookie = ++m_iLastCookie;
            m_dictSinks.Add(pdwCookie, pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            if (!m_dictSinks.Remove(dwCookie))
                throw new ArgumentException("No sink is advised with cookie " + dwCookie + ".");
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = m_guidInterface;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = m_objPlayer;
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }
    }
}
