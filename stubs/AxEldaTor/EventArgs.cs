/*
 * STAND-IN for the handheld driver's ActiveX control (a device this machine lacks): the event
 * arguments and handler delegates that the control's events carry, as an ActiveX import declares
 * them.
 */
namespace AxEldaTor
{
    using EldaTor;

    public class _DOmanEvents_DeviceNakTimeoutEvent
    {
        public int serialNumber;

        public _DOmanEvents_DeviceNakTimeoutEvent(int serialNumber)
        {
            this.serialNumber = serialNumber;
        }
    }

    public delegate void _DOmanEvents_DeviceNakTimeoutEventHandler(object sender, _DOmanEvents_DeviceNakTimeoutEvent e);

    public class _DOmanEvents_DevicePowerOffEvent
    {
        public int serialNumber;

        public _DOmanEvents_DevicePowerOffEvent(int serialNumber)
        {
            this.serialNumber = serialNumber;
        }
    }

    public delegate void _DOmanEvents_DevicePowerOffEventHandler(object sender, _DOmanEvents_DevicePowerOffEvent e);

    public class _DOmanEvents_ReceivedTelegram2Event
    {
        public int serialNumber;
        public int instruction;
        public string telegramData;

        public _DOmanEvents_ReceivedTelegram2Event(int serialNumber, int instruction, string telegramData)
        {
            this.serialNumber = serialNumber;
            this.instruction = instruction;
            this.telegramData = telegramData;
        }
    }

    public delegate void _DOmanEvents_ReceivedTelegram2EventHandler(object sender, _DOmanEvents_ReceivedTelegram2Event e);

    public class _DOmanEvents_TouchButtonPressedEvent
    {
        public int serialNumber;
        public int keyCode;
        public TOUCH_TYPES touchType;
        public short wedelCount;

        public _DOmanEvents_TouchButtonPressedEvent(int serialNumber, int keyCode, TOUCH_TYPES touchType, short wedelCount)
        {
            this.serialNumber = serialNumber;
            this.keyCode = keyCode;
            this.touchType = touchType;
            this.wedelCount = wedelCount;
        }
    }

    public delegate void _DOmanEvents_TouchButtonPressedEventHandler(object sender, _DOmanEvents_TouchButtonPressedEvent e);

    public class _DOmanEvents_NumpadClosedEvent
    {
        public int serialNumber;
        public int closeReason;
        public string numInput;

        public _DOmanEvents_NumpadClosedEvent(int serialNumber, int closeReason, string numInput)
        {
            this.serialNumber = serialNumber;
            this.closeReason = closeReason;
            this.numInput = numInput;
        }
    }

    public delegate void _DOmanEvents_NumpadClosedEventHandler(object sender, _DOmanEvents_NumpadClosedEvent e);

    public class _DOmanEvents_MsgBoxClosedEvent
    {
        public int serialNumber;
        public MSG_BOX_CLOSING_REASONS closeReason;

        public _DOmanEvents_MsgBoxClosedEvent(int serialNumber, MSG_BOX_CLOSING_REASONS closeReason)
        {
            this.serialNumber = serialNumber;
            this.closeReason = closeReason;
        }
    }

    public delegate void _DOmanEvents_MsgBoxClosedEventHandler(object sender, _DOmanEvents_MsgBoxClosedEvent e);

    public class _DOmanEvents_ListItemSelectedEvent
    {
        public int serialNumber;
        public int closeReason;
        public string listName;
        public int index;
        public object itemData;
        public int multiplier;

        public _DOmanEvents_ListItemSelectedEvent(int serialNumber, int closeReason, string listName, int index, object itemData, int multiplier)
        {
            this.serialNumber = serialNumber;
            this.closeReason = closeReason;
            this.listName = listName;
            this.index = index;
            this.itemData = itemData;
            this.multiplier = multiplier;
        }
    }

    public delegate void _DOmanEvents_ListItemSelectedEventHandler(object sender, _DOmanEvents_ListItemSelectedEvent e);

    public class _DOmanEvents_ListClosedEvent
    {
        public int serialNumber;

        public _DOmanEvents_ListClosedEvent(int serialNumber)
        {
            this.serialNumber = serialNumber;
        }
    }

    public delegate void _DOmanEvents_ListClosedEventHandler(object sender, _DOmanEvents_ListClosedEvent e);

    public class _DOmanEvents_KeybStringInstrEvent
    {
        public int serialNumber;
        public string keyCodes;
        public string scanCodes;
        public int mode;

        public _DOmanEvents_KeybStringInstrEvent(int serialNumber, string keyCodes, string scanCodes, int mode)
        {
            this.serialNumber = serialNumber;
            this.keyCodes = keyCodes;
            this.scanCodes = scanCodes;
            this.mode = mode;
        }
    }

    public delegate void _DOmanEvents_KeybStringInstrEventHandler(object sender, _DOmanEvents_KeybStringInstrEvent e);

    public class _DOmanEvents_DONPowerOnEvent
    {
        public int serialNumber;
        public int checkSumStaticMacros;
        public int checkSumStaticLists;

        public _DOmanEvents_DONPowerOnEvent(int serialNumber, int checkSumStaticMacros, int checkSumStaticLists)
        {
            this.serialNumber = serialNumber;
            this.checkSumStaticMacros = checkSumStaticMacros;
            this.checkSumStaticLists = checkSumStaticLists;
        }
    }

    public delegate void _DOmanEvents_DONPowerOnEventHandler(object sender, _DOmanEvents_DONPowerOnEvent e);

    public class _DOmanEvents_OrderCardReadEvent
    {
        public int serialNumber;
        public ORDER_CARD_READ_STATES status;
        public string cardNumber;

        public _DOmanEvents_OrderCardReadEvent(int serialNumber, ORDER_CARD_READ_STATES status, string cardNumber)
        {
            this.serialNumber = serialNumber;
            this.status = status;
            this.cardNumber = cardNumber;
        }
    }

    public delegate void _DOmanEvents_OrderCardReadEventHandler(object sender, _DOmanEvents_OrderCardReadEvent e);

    public class _DOmanEvents_DONStatusParamsEvent
    {
        public int serialNumber;
        public int checkSumStaticMacros;

        public _DOmanEvents_DONStatusParamsEvent(int serialNumber, int checkSumStaticMacros)
        {
            this.serialNumber = serialNumber;
            this.checkSumStaticMacros = checkSumStaticMacros;
        }
    }

    public delegate void _DOmanEvents_DONStatusParamsEventHandler(object sender, _DOmanEvents_DONStatusParamsEvent e);

    public class _DOmanEvents_GalvoniaPowerOffInstrEvent
    {
        public int serialNumber;

        public _DOmanEvents_GalvoniaPowerOffInstrEvent(int serialNumber)
        {
            this.serialNumber = serialNumber;
        }
    }

    public delegate void _DOmanEvents_GalvoniaPowerOffInstrEventHandler(object sender, _DOmanEvents_GalvoniaPowerOffInstrEvent e);

    public class _DOmanEvents_FAXReceived2Event
    {
        public int serialNumber;
        public object faxData;
        public int setPixelCount;

        public _DOmanEvents_FAXReceived2Event(int serialNumber, object faxData, int setPixelCount)
        {
            this.serialNumber = serialNumber;
            this.faxData = faxData;
            this.setPixelCount = setPixelCount;
        }
    }

    public delegate void _DOmanEvents_FAXReceived2EventHandler(object sender, _DOmanEvents_FAXReceived2Event e);

    public class _DOmanEvents_OmanError2Event
    {
        public int serialNumber;
        public string description;
        public int errorType;

        public _DOmanEvents_OmanError2Event(int serialNumber, string description, int errorType)
        {
            this.serialNumber = serialNumber;
            this.description = description;
            this.errorType = errorType;
        }
    }

    public delegate void _DOmanEvents_OmanError2EventHandler(object sender, _DOmanEvents_OmanError2Event e);

    public class _DOmanEvents_MAXPowerOnEvent
    {
        public int serialNumber;
        public object maxData;

        public _DOmanEvents_MAXPowerOnEvent(int serialNumber, object maxData)
        {
            this.serialNumber = serialNumber;
            this.maxData = maxData;
        }
    }

    public delegate void _DOmanEvents_MAXPowerOnEventHandler(object sender, _DOmanEvents_MAXPowerOnEvent e);

    public class _DOmanEvents_MAXStatusParamsEvent
    {
        public int serialNumber;
        public object maxData;

        public _DOmanEvents_MAXStatusParamsEvent(int serialNumber, object maxData)
        {
            this.serialNumber = serialNumber;
            this.maxData = maxData;
        }
    }

    public delegate void _DOmanEvents_MAXStatusParamsEventHandler(object sender, _DOmanEvents_MAXStatusParamsEvent e);
}
