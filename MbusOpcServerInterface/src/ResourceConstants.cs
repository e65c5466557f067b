namespace MbusOpcServerInterface
{
    /// <summary>
    /// Named ids of texts in the language files (ResourceLanguageHandler.getValue). Where the same text
    /// has a number of its own elsewhere (the context menus, the delete questions), the name stands for
    /// that number.
    /// </summary>
    public static class ResourceConstants
    {
        public const int PARAMETER_COL = 130;
        public const int VALUE_COL = 131;
        public const int DESC_COL = 132;
        public const int ERRORTITLE = 400;
        public const int ERRORINFO = 406;
        public const int DELDIALOGTITLE = 450;
        public const int DELETEDEVICE = 465;
        public const int DELETEMULTIGRPDEV = 466;
        public const int DEVICES = 468;
        public const int GROUPS = 470;
        public const int DEVICETITLE = 1001;
        public const int DEVICEGROUPTITLE = 1002;
        public const int COPYCMENU = 1300;
        public const int PASTECMENU = 1301;
        public const int CUTCMENU = 1302;
        public const int DEVCMENUADDGRP = 1304;
        public const int DEVCMENUADDDEV = 1305;
        public const int DELETECMENU = 1307;
        public const int DEVCMENUSAVETMPLDEV = 1308;
        public const int DEVCMENUPROPS = 1309;
        public const int DEVCMENULOADTMPL = 1310;
        public const int ABOUTBOXVER = 1400;
        public const int ABOUTBOXWEB = 1401;
    }
}
