namespace CaldeNo.Class {
    namespace ClassMessaging {
        //	TO OPEN MASTER (DETAIL PAGE = ANIMATION)
        public class OpenMaster {

            /// <summary>
            /// Message keys shared between senders and subscribers; both sides must use the same
            /// string.
            /// </summary>
            public static string Key = "OpenMaster";
        }

        //	MESSAGING (OPEN MAIN HOME PAGE)
        public class OpenHome {

            public static string Key = "OpenHome";
        }

        //	TO UPDATE VIEW
        public class IsUpdating {

            public static string Key = "IsUpdating";
        }

        //	TO REFRESH VIEW
        public class IsRefresh {

            public static string Key = "IsRefresh";
        }

        //	TO OPEN HOME (MESSAGING)
        public class IsReady {

            public static string Key = "IsReady";
        }
    }
}
