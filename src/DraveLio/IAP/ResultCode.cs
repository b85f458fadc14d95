  /*
   * Integer status codes placed into IAPResult; they are static fields, not constants, so any code
   * can reassign them.
   */
  namespace DraveLio.IAP
  {
      public class ResultCode
      {
          public static int OK = 0;
          
          public static int PARAMETER_INVALIDATE = 2;
          public static int MARKET_ERROR = 3;
          public static int NO_SUPPORTED_API = 4;
          public static int EXCEPTION_OCCURE = 6;
      }
  }
