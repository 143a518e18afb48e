/*
 * Reads a card through a COM object created late-bound from a ProgID and returns whatever that
 * object's iReadCardBas method gives back, converted to a string.
 */
using System;
using System.Reflection;

namespace DordaVik.Common
{
    class CardReader_HLJ
    {
        Type ComType;
        Object ComInstance;
        string progID = "SCardDriverHLJ.SCard";
        public CardReader_HLJ()
        {
            //创建实例需要用到System.Type和System.Activator两个类            
            ComType = Type.GetTypeFromProgID(progID);//设置COM ProgID
            // GetTypeFromProgID returns null when the ProgID is not registered; both fields then
            // stay null and readCardBas returns a message instead of throwing.
            if (ComType != null)
            {
                ComInstance = Activator.CreateInstance(ComType);
            }
        }
        public string readCardBas(int type, string hospNO)
        {
            if (ComType == null) return "ComType为空！";
            if (ComInstance == null) return "ComInstance为空！";
            try
            {
                // Both arguments are marked by-ref, so the COM method may write back into
                // paramsArray, but only the call's return value is used.
                object[] paramsArray = new object[2];
                paramsArray[0] = type;
                paramsArray[1] = hospNO;
                //定义一个参数修饰符数组  
                ParameterModifier[] modifiers = { new ParameterModifier(2) };
                //指定两个参数进行传址调用（ref)  
                modifiers[0][0] = true;
                modifiers[0][1] = true;
                //调用iReadCardBas方法    
                var ret = ComType.InvokeMember("iReadCardBas", System.Reflection.BindingFlags.InvokeMethod,
                null, ComInstance, paramsArray, modifiers, null, null);
                //返回读卡信息
                return ret.ToString();
            }
            catch (Exception ex)
            {
                // Errors come back as text through the same string as card data, so callers must
                // tell them apart by content.
                return "异常:" + ex.Message;
            }
        }
    }
}
