/*
 * Declares a callback type that receives one AppointmentItem and returns nothing.
 */
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.Reader2
{
    public delegate void CalendarFound(AppointmentItem p_objAppointment);
}
