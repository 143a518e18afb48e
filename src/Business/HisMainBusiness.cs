/*
 * Connects a HIS front end to a medical-insurance center. It loads connection settings from
 * INSUConfigure.ini and fills the shared static Global members (interface info, operator, patient
 * and settlement settings) from JSON the caller passes. It then runs the card-reading,
 * registration, fee-upload, download and pre-settlement steps, several of them through WinForms
 * dialogs the cashier must confirm. Data goes from HIS JSON into Global.pat and Global.inf, out to
 * center functions through InvokeHelper by function number, and back through mIS conversions.
 * initEnvironment has to run first, because the later methods read Global.inf and Global.user
 * without checking them again.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DordaVik.Common;
using DordaVik.Forms;
using DordaVik.Helper;
using DordaVik.Variables;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DordaVik.Business
{
    /// <summary>
    /// Keeps no per-call state of its own besides the service helpers below. Every workflow reads
    /// and writes the static Global members, so one step sees the patient, interface and settlement
    /// values that the step before it left there. Most public methods return 0 on success and a
    /// negative code on failure, and put either the result JSON or a message into an out string.
    /// </summary>
    class HisMainBusiness
    {
        /// <summary>
        /// Used by uploadFeeToCenter, downDictionary and the pre-settlement methods. readCard,
        /// JSReadCard, JSCheckInfo and showPatInfo each declare a local InvokeHelper of the same
        /// name, which hides this field inside them.
        /// </summary>
        private InvokeHelper invoker = new InvokeHelper();
        /// <summary>
        /// hIS supplies HIS-side data such as diagnoses, fee lists and the pre-settlement
        /// write-back. mIS handles code conversion, fee records and registration queries, and cBus
        /// is used only by DownloadDirectory.
        /// </summary>
        private HisIrisServices hIS = new HisIrisServices();
        private MIIrisServices mIS = new MIIrisServices();
        private CenterBusiness cBus = new CenterBusiness();


        /// <summary>
        /// 获取功能号对应的医保URL
        /// </summary>
        /// <returns></returns>
        public string getFunNoInsuURL(string FunNo)
        {
            // Opens INSUConfigure.ini in the folder held by Global.curEvt.path on every call, with
            // no caching, and returns the [FunURL] entry whose key is the function number. For
            // example, FunNo "2402" reads the key 2402 in that section.
            IniFile ini;
            ini = new IniFile(Global.curEvt.path + "\\INSUConfigure.ini");
            return ini.ReadValue("FunURL", FunNo);
        }
        /// <summary>
        /// 获取his连接账套信息
        /// </summary>
        /// <returns></returns>
        public void getHisConfingue(out IrisConfigue con)
        {
            // Assigning con's fields one by one through an out parameter compiles only when
            // IrisConfigue is a value type. Each call therefore fills a fresh value from the [HIS]
            // section with ip, url and authorization, and initEnvironment stores it in
            // Global.hisConfig.
            IniFile ini;
            ini = new IniFile(Global.curEvt.path + "\\INSUConfigure.ini");
            con.ip = ini.ReadValue("HIS", "ip");
            con.url = ini.ReadValue("HIS", "url");
            con.authorization = ini.ReadValue("HIS", "authorization");
        }

        /// <summary>
        /// 获取医保2.0连接账套信息
        /// </summary>
        /// <returns></returns>
        public void getInsuConfingue(out IrisConfigue con)
        {
            // Same pattern as getHisConfingue, but it reads the [INSU] section of the same ini
            // file, and initEnvironment stores the result in Global.insuConfig.
            IniFile ini;
            ini = new IniFile(Global.curEvt.path + "\\INSUConfigure.ini");
            con.ip = ini.ReadValue("INSU", "ip");
            con.url = ini.ReadValue("INSU", "url");
            con.authorization = ini.ReadValue("INSU", "authorization");
        }

        /// <summary>
        /// 获取his发起的session相关参数
        /// </summary>
        /// <param name="joSession"></param>
        /// <returns></returns>
        public void getSessionInfo(JObject joSession)
        {
            // Copies operator code, name and department from the HIS session into Global.user, and
            // hard-codes type "3" whatever the session says. hospCode goes into Global.inf, so
            // this has to run after setGlobalInterface has replaced Global.inf; in the reverse
            // order the new InterfaceInfo would drop hisHospCode.
            Global.user.ID = JsonHelper.getDestValue(joSession, "userCode");
            Global.user.name = JsonHelper.getDestValue(joSession, "userName");
            Global.user.type = "3";
            Global.user.officeID = JsonHelper.getDestValue(joSession, "locID");
            Global.user.officeName = JsonHelper.getDestValue(joSession, "locDesc");
            Global.inf.hisHospCode = JsonHelper.getDestValue(joSession, "hospCode");
        }


        /// <summary>
        /// 设置全局接口信息
        /// </summary>
        /// <param name="joInpar"></param>
        /// <param name="inf"></param>
        public void setGlobalInterface(JObject joInpar, out InterfaceInfo inf)
        {
            // Called with out Global.inf, this fresh object replaces whatever the global held.
            // Values set earlier on the old object, such as hisHospCode, are gone until
            // getSessionInfo runs again.
            inf = new InterfaceInfo();
            // int.Parse throws on an empty or non-numeric HospitalDr, hisHospitalDr or ID.
            // initEnvironment catches that and returns -1 with the exception text after its
            // 初始化环境失败 prefix.
            inf.hospitalDr = int.Parse(JsonHelper.getDestValue(joInpar, "HospitalDr"));
            inf.hisHospitalDr = int.Parse(JsonHelper.getDestValue(joInpar, "hisHospitalDr"));
            inf.hospitalName = JsonHelper.getDestValue(joInpar, "HospitalName");
            inf.interfaceDr = int.Parse(JsonHelper.getDestValue(joInpar, "ID"));
            inf.interfaceID = JsonHelper.getDestValue(joInpar, "InterfaceID");
            inf.centerURL = JsonHelper.getDestValue(joInpar, "CenterURL");
            inf.ecURL = JsonHelper.getDestValue(joInpar, "CenterURL2");
            inf.areaCode = JsonHelper.getDestValue(joInpar, "AreaCode");
            inf.dllName = JsonHelper.getDestValue(joInpar, "DLLName");
            inf.hospitalNO = JsonHelper.getDestValue(joInpar, "HospitalNO");
            // Fixed protocol values and blank credentials come first. AK, SK, ecURL and cardURL
            // set here are only provisional: the lines that follow overwrite them from the decoded
            // CenterURL2 payload.
            inf.version = "v1.0";
            inf.signatureType = "SM3";
            inf.recivedSystem = "YBXT";
            inf.AK = "";
            inf.SK = "";
            inf.dev_safe_info = "";
            // The device number is the MAC value in Global.curEvt. Every request that reads
            // inf.dev_no therefore identifies this workstation and not the operator.
            inf.dev_no = Global.curEvt.mac;
            inf.cardURL = inf.centerURL;
            inf.cainfo = "";
            inf.centerURL2 = JsonHelper.getDestValue(joInpar, "CenterURL2");
            // CenterURL2 is used as Base64 text, not as a URL. Its bytes are decoded as UTF-8 into
            // a JSON object with core, mobilePay and presCir sections. Invalid Base64 or invalid
            // JSON throws, and initialization then fails.
            byte[] bytes = Org.BouncyCastle.Utilities.Encoders.Base64.Decode(inf.centerURL2);
            string json = Encoding.UTF8.GetString(bytes);
            JObject rtn = JObject.Parse(json);
            // JsonHelper.getDestValue resolves dotted paths such as "core.ak" against the decoded
            // object. The values read here are what inf.AK, inf.SK, inf.ecURL and inf.cardURL
            // finally hold.
            inf.AK = JsonHelper.getDestValue(rtn, "core.ak");
            inf.SK = JsonHelper.getDestValue(rtn, "core.sk");
            inf.ecURL = JsonHelper.getDestValue(rtn, "core.ecURL");
            inf.cardURL = JsonHelper.getDestValue(rtn, "core.cardURL");
            // Mobile-payment settings come from the mobilePay section and use the key appid in
            // lower case. The presCir section below reads appId with a capital I, so a config file
            // has to follow both spellings.
            inf.MobilePay.url = JsonHelper.getDestValue(rtn, "mobilePay.url");
            inf.MobilePay.appid = JsonHelper.getDestValue(rtn, "mobilePay.appid");
            inf.MobilePay.secretKey = JsonHelper.getDestValue(rtn, "mobilePay.secretKey");
            inf.MobilePay.privateKey = JsonHelper.getDestValue(rtn, "mobilePay.privateKey");
            inf.MobilePay.publicKey = JsonHelper.getDestValue(rtn, "mobilePay.publicKey");
            inf.MobilePay.devSafeInfo = JsonHelper.getDestValue(rtn, "mobilePay.devSafeInfo");

            // The presCir section has its own ak and sk pair, separate from core.ak and core.sk.
            // Code that signs prescription requests and code that signs core requests read
            // different fields.
            inf.PresCir.ak = JsonHelper.getDestValue(rtn, "presCir.ak");
            inf.PresCir.sk = JsonHelper.getDestValue(rtn, "presCir.sk");
            inf.PresCir.url = JsonHelper.getDestValue(rtn, "presCir.url");
            inf.PresCir.appid = JsonHelper.getDestValue(rtn, "presCir.appId");
            inf.PresCir.secretKey = JsonHelper.getDestValue(rtn, "presCir.secretKey");
            inf.PresCir.privateKey = JsonHelper.getDestValue(rtn, "presCir.privateKey");
            inf.PresCir.publicKey = JsonHelper.getDestValue(rtn, "presCir.publicKey");
        }

        /// <summary>
        /// 设置全局接口信息
        /// </summary>
        /// <param name="joInpar"></param>
        /// <param name="inf"></param>
        public void setGlobalInterface_Plat(JObject joInpar, out InterfaceInfo inf)
        {
            // Builds the same InterfaceInfo as setGlobalInterface, but reads the platform's key
            // names: hospitalID, medInsuInterfaceID, interfaceNO, centerURL, dLLName, and
            // lower-case hospitalName, areaCode and hospitalNO. initEnvironment picks this variant
            // when Global.businessType is "P1".
            inf = new InterfaceInfo();
            inf.hospitalDr = int.Parse(JsonHelper.getDestValue(joInpar, "hospitalID"));
            inf.hisHospitalDr = int.Parse(JsonHelper.getDestValue(joInpar, "hisHospitalDr"));
            inf.hospitalName = JsonHelper.getDestValue(joInpar, "hospitalName");
            inf.interfaceDr = int.Parse(JsonHelper.getDestValue(joInpar, "medInsuInterfaceID"));
            inf.interfaceID = JsonHelper.getDestValue(joInpar, "interfaceNO");
            inf.centerURL = JsonHelper.getDestValue(joInpar, "centerURL");
            inf.ecURL = JsonHelper.getDestValue(joInpar, "centerURL2");
            inf.areaCode = JsonHelper.getDestValue(joInpar, "areaCode");
            inf.dllName = JsonHelper.getDestValue(joInpar, "dLLName");
            inf.hospitalNO = JsonHelper.getDestValue(joInpar, "hospitalNO");
            inf.version = "v1.0";
            inf.signatureType = "SM3";
            inf.recivedSystem = "YBXT";
            inf.AK = "";
            inf.SK = "";
            inf.dev_safe_info = "";
            inf.dev_no = Global.curEvt.mac;
            inf.cardURL = inf.centerURL;
            inf.cainfo = "";
            // As in setGlobalInterface, centerURL2 must be Base64-encoded JSON. The decoding and
            // field mapping below match the other method line for line, so a change to the decoded
            // layout has to be made in both places.
            inf.centerURL2 = JsonHelper.getDestValue(joInpar, "centerURL2");
            byte[] bytes = Org.BouncyCastle.Utilities.Encoders.Base64.Decode(inf.centerURL2);
            string json = Encoding.UTF8.GetString(bytes);
            JObject rtn = JObject.Parse(json);
            inf.AK = JsonHelper.getDestValue(rtn, "core.ak");
            inf.SK = JsonHelper.getDestValue(rtn, "core.sk");
            inf.ecURL = JsonHelper.getDestValue(rtn, "core.ecURL");
            inf.cardURL = JsonHelper.getDestValue(rtn, "core.cardURL");
            inf.MobilePay.url = JsonHelper.getDestValue(rtn, "mobilePay.url");
            inf.MobilePay.appid = JsonHelper.getDestValue(rtn, "mobilePay.appid");
            inf.MobilePay.secretKey = JsonHelper.getDestValue(rtn, "mobilePay.secretKey");
            inf.MobilePay.privateKey = JsonHelper.getDestValue(rtn, "mobilePay.privateKey");
            inf.MobilePay.publicKey = JsonHelper.getDestValue(rtn, "mobilePay.publicKey");
            inf.MobilePay.devSafeInfo = JsonHelper.getDestValue(rtn, "mobilePay.devSafeInfo");

            inf.PresCir.ak = JsonHelper.getDestValue(rtn, "presCir.ak");
            inf.PresCir.sk = JsonHelper.getDestValue(rtn, "presCir.sk");
            inf.PresCir.url = JsonHelper.getDestValue(rtn, "presCir.url");
            inf.PresCir.appid = JsonHelper.getDestValue(rtn, "presCir.appId");
            inf.PresCir.secretKey = JsonHelper.getDestValue(rtn, "presCir.secretKey");
            inf.PresCir.privateKey = JsonHelper.getDestValue(rtn, "presCir.privateKey");
            inf.PresCir.publicKey = JsonHelper.getDestValue(rtn, "presCir.publicKey");

        }

        /// <summary>
        /// 初始化环境
        /// </summary>
        /// <param name="inParam"></param>
        /// <returns></returns>
        public int initEnvironment(string inParam, out string error)
        {
            // Returns 0 when configuration, interface info and session are all loaded, and -1
            // otherwise. Any exception from the ini reads, the JSON parsing or int.Parse inside
            // the helpers is caught and reported in error with the 初始化环境失败 prefix.
            error = string.Empty;
            try
            {
                //1、获取his接口参数
                getHisConfingue(out Global.hisConfig);

                //2、获取医保接口参数
                getInsuConfingue(out Global.insuConfig);

                // inParam must be a JSON object with a session array and an interfaceinfo member
                // whose text is itself a JSON object. JObject.Parse throws on anything else, which
                // ends in the catch.
                JObject jo = JObject.Parse(inParam);

                //3、获取session
                JObject joSession = JObject.Parse(JsonHelper.getDestValue(jo, "session[0]"));
                // hospID from the first session entry is passed to the interface setup as
                // hisHospitalDr, and that method then int.Parses it. A non-numeric hospID
                // therefore fails initialization.
                string hospitalDr = JsonHelper.getDestValue(joSession, "hospID");
                JObject parsObject = JObject.Parse(JsonHelper.getDestValue(jo, "interfaceinfo"));
                // JObject.Add throws when a property of that name already exists. An interfaceinfo
                // that already carries hisHospitalDr makes initialization fail here.
                parsObject.Add("hisHospitalDr", hospitalDr);
                if (parsObject != null)
                {
                    //4、设置全局变量--Interface
                    if (Global.businessType == "P1")
                    {
                        // Global.businessType has to be set by the caller before this point. "P1"
                        // selects the platform key names and any other value selects the original
                        // ones.
                        setGlobalInterface_Plat(parsObject, out Global.inf);
                    }
                    else
                    {
                        setGlobalInterface(parsObject, out Global.inf);
                    }

                    //5、获取his发起的session相关参数
                    JObject joSession2 = JObject.Parse(JsonHelper.getDestValue(jo, "session[0]"));
                    if (joSession2 != null)
                    {
                        // Runs after Global.inf has been replaced above, so the hospCode this
                        // writes into Global.inf.hisHospCode stays on the interface object that
                        // later steps read.
                        getSessionInfo(joSession2);

                    }
                    else
                    {
                        error = "初始化环境失败：session获取失败！";
                        return -1;
                    }
                }
                else
                {
                    error = "初始化环境失败：interfaceinfo获取失败！";
                    return -1;
                }

                // At this point Global.hisConfig, Global.insuConfig, Global.inf and Global.user
                // are all filled. The card and settlement methods read them directly.
                return 0;
            }
            catch (Exception ex)
            {
                error = "初始化环境失败：" + ex.Message;
                return -1;
            }

        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="outParam"></param>
        /// <returns></returns>
        public int readCard(out string outParam)
        {
            // Asks the cashier for a certificate type in ChooseCard and fills Global.pat from that
            // choice. It then queries center function 1101 and returns the flattened response in
            // outParam. Cancelling the dialog, a reader failure or a center error returns -1 with
            // a message instead.
            outParam = "";
            string errMsg = "";
            string filterStr = "";
            // The treatment-area code is set before CertDecode reads it. Each call overwrites
            // Global.pat.mdtrtarea_admvs with the same value.
            Global.pat.mdtrtarea_admvs = "610199";
            ChooseCard chooseCardForm = new ChooseCard();
            string cert;
            CardReader_SX cardReader = new CardReader_SX();
            InvokeHelper invoker = new InvokeHelper();
            #region 读卡
            try
            {
                #region 确定就诊方式
                // ShowDialog blocks until the form closes. Any result other than OK is treated as
                // the cashier cancelling, and no reader or center call is made.
                DialogResult chooseResult = chooseCardForm.ShowDialog();
                if (chooseResult == System.Windows.Forms.DialogResult.OK)
                {
                    //1.电子身份凭证
                    if (chooseCardForm.sP_CertType == "01")
                    {
                        // For an electronic credential, the string CertDecode returns becomes
                        // mdtrtcertNO. certNO, name and card.SN keep whatever Global.pat already
                        // held, and are still sent in the 1101 request below.
                        Global.pat.mdtrtcertType = "01";
                        Global.pat.certType = "01";
                        if (cardReader.CertDecode(chooseCardForm.PatName, Global.user.ID, Global.inf.hospitalNO, Global.pat.mdtrtarea_admvs, out cert, out errMsg) != 0)
                        {
                            outParam = "调用医保电子凭证失败：" + cert;
                            return -1;
                        }
                        else
                        {
                            Global.pat.mdtrtcertNO = cert;
                        }
                    }
                    //2.身份证
                    if (chooseCardForm.sP_CertType == "02")
                    {
                        // For an ID card, the numbers typed into ChooseCard are used directly,
                        // without any reader call. card.SN is cleared, so the 1101 request sends
                        // an empty card_sn.
                        Global.pat.mdtrtcertType = "02";
                        Global.pat.mdtrtcertNO = chooseCardForm.sP_CertNO;
                        Global.pat.certType = "01";
                        Global.pat.certNO = chooseCardForm.sP_IDNO;
                        Global.pat.name = chooseCardForm.PatName;
                        Global.pat.card.SN = "";
                    }
                    //3.居民身份凭证
                    if (chooseCardForm.sP_CertType == "03")
                    {
                        //读取卡信息，卡芯片加密的卡或人员信息数据
                        if (cardReader.ReadCard(out cert, out errMsg) != 0)
                        {
                            outParam = "社保卡读卡异常ReadCardBas：" + errMsg;
                            return -1;
                        }
                        else
                        {
                            // For a social security card, the reader output string becomes
                            // mdtrtcertNO as is, with certType "90" and certNO and card.NO
                            // cleared. bOtherProvLocal keeps the ChooseCard flag for later steps.
                            Global.pat.mdtrtcertNO = cert;
                            Global.pat.certType = "90";
                            Global.pat.mdtrtcertType = "03";
                            Global.pat.certNO = "";
                            Global.pat.card.NO = "";
                            Global.pat.bOtherProvLocal = chooseCardForm.bOtherProvLocal;
                        }

                    }
                }
                else
                {
                    outParam = "收款员取消读卡！";
                    return -1;
                }
                #endregion
                #region 调用读卡接口
                // The 1101 body always carries all seven fields taken from Global.pat, whichever
                // type was chosen, and begntime is sent empty.
                JObject rdParams = new JObject();
                rdParams.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                rdParams.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                rdParams.Add("card_sn", Global.pat.card.SN);
                rdParams.Add("begntime", "");
                rdParams.Add("psn_cert_type", Global.pat.certType);
                rdParams.Add("certno", Global.pat.certNO);
                rdParams.Add("psn_name", Global.pat.name);
                JObject infos = new JObject();
                infos.Add("data", rdParams);
                // setCenterInpar_ReadCard wraps the data object for function 1101.
                // parseCenterRtnValue returns non-zero when the center reports an error, and
                // leaves the message in errMsg.
                JObject authRtn = invoker.invokeCenterService("1101", JsonHelper.setCenterInpar_ReadCard("1101", infos));
                if (JsonHelper.parseCenterRtnValue(authRtn, out errMsg) != 0)
                {
                    outParam = "读卡失败：" + errMsg;
                    return -1;
                }
                else
                {
                    outParam = authRtn.ToString();
                    // Before flattening, output.insuinfo.insuplc_admdvs is read from the response
                    // into Global.pat.insuplc_admdvs. The registration forms later take its first
                    // four characters with Substring(0, 4).
                    Global.pat.insuplc_admdvs = JsonHelper.getDestValue(JObject.Parse(outParam), "output.insuinfo.insuplc_admdvs");
                }
                #endregion
                // Removes every backslash and the quotes around embedded objects, so JSON that the
                // response held as escaped strings becomes plain nested objects. For example,
                // "data":"{\"a\":1}" becomes "data":{"a":1}. Backslashes inside ordinary text
                // values are removed as well.
                outParam = outParam.Replace(@"\", "").Replace("\"{", "{").Replace("}\"", "}");
                return 0;
            }//总try
            catch (Exception ex)
            {
                outParam = "异常：" + ex.Message;
                return -1;
            }
            #endregion

        }

        /// <summary>
        /// Settlement variant of readCard. It builds a separate CheckInfo body for 1101 for each
        /// certificate type. For a social security card it also calls ReaddCard_JS with sFYXX, so
        /// the number left in Global.pat.mdtrtcertNO differs from the number sent to 1101.
        /// </summary>
        public int JSReadCard(string sFYXX, out string outParam)
        {
            outParam = "";
            string errMsg = "";
            string filterStr = "";
            Global.pat.mdtrtarea_admvs = "610199";
            JObject authRtn = new JObject();
            ChooseCard chooseCardForm = new ChooseCard();
            string cert;
            CardReader_SX cardReader = new CardReader_SX();
            InvokeHelper invoker = new InvokeHelper();
            // If ChooseCard returns a type other than 01, 02 or 03, CheckInfo stays empty, and
            // 1101 is still called with an empty data object.
            JObject CheckInfo = new JObject();
            #region 读卡
            try
            {
                #region 确定就诊方式
                DialogResult chooseResult = chooseCardForm.ShowDialog();
                if (chooseResult == System.Windows.Forms.DialogResult.OK)
                {
                    //1.电子身份凭证
                    if (chooseCardForm.sP_CertType == "01")
                    {
                        Global.pat.mdtrtcertType = "01";
                        Global.pat.certType = "01";
                        if (cardReader.CertDecode(chooseCardForm.PatName, Global.user.ID, Global.inf.hospitalNO, Global.pat.mdtrtarea_admvs, out cert, out errMsg) != 0)
                        {
                            outParam = "调用医保电子凭证失败：" + cert;
                            return -1;
                        }
                        else
                        {
                            Global.pat.mdtrtcertNO = cert;
                        }
                        // For an electronic credential only the type and the decoded number go to
                        // 1101, and the person fields are sent blank.
                        CheckInfo.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                        CheckInfo.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                        CheckInfo.Add("card_sn", "");
                        CheckInfo.Add("begntime", "");
                        CheckInfo.Add("psn_cert_type", "");
                        CheckInfo.Add("certno", "");
                        CheckInfo.Add("psn_name", "");

                    }
                    //2.身份证
                    if (chooseCardForm.sP_CertType == "02")
                    {
                        Global.pat.mdtrtcertType = "02";
                        Global.pat.mdtrtcertNO = chooseCardForm.sP_CertNO;
                        Global.pat.certType = "01";
                        Global.pat.certNO = chooseCardForm.sP_IDNO;
                        Global.pat.name = chooseCardForm.PatName;
                        Global.pat.card.SN = "";

                        CheckInfo.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                        CheckInfo.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                        CheckInfo.Add("card_sn", Global.pat.card.SN);
                        CheckInfo.Add("begntime", "");
                        CheckInfo.Add("psn_cert_type", Global.pat.certType);
                        CheckInfo.Add("certno", Global.pat.certNO);
                        CheckInfo.Add("psn_name", Global.pat.name);
                    }
                    //3.居民身份凭证
                    if (chooseCardForm.sP_CertType == "03")
                    {
                        //读取卡信息，卡芯片加密的卡或人员信息数据
                        if (cardReader.ReadCard(out cert, out errMsg) != 0)
                        {
                            outParam = "社保卡读卡异常ReadCard：" + errMsg;
                            return -1;
                        }
                        else
                        {
                            // Takes the field that tools.getDestPosStrBySpliter returns for
                            // position 4 of the '|'-separated card string as the insurance area.
                            // On success, the 1101 response below overwrites it again.
                            Global.pat.insuplc_admdvs = tools.getDestPosStrBySpliter(cert, 4, "|");
                            // Keeps the first reader output, because cert is reused as the out
                            // argument of ReaddCard_JS and is overwritten by it.
                            string mdt_certno = cert;

                            if (cardReader.ReaddCard_JS(sFYXX, out cert, out errMsg) != 0)
                            {
                                outParam = "社保卡结算读卡异常ReaddCard_JS：" + errMsg;
                                return -1;
                            }
                            else
                            {
                                // The settlement read result becomes Global.pat.mdtrtcertNO, while
                                // 1101 is queried with the first card read kept in mdt_certno.
                                Global.pat.mdtrtcertNO = cert;
                                Global.pat.certType = "90";
                                Global.pat.mdtrtcertType = "03";
                                Global.pat.certNO = "";
                                Global.pat.card.NO = "";

                                CheckInfo.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                                CheckInfo.Add("mdtrt_cert_no", mdt_certno);
                                CheckInfo.Add("card_sn", "");
                                CheckInfo.Add("begntime", "");
                                CheckInfo.Add("psn_cert_type", "");
                                CheckInfo.Add("certno", "");
                                CheckInfo.Add("psn_name", "");

                            }

                        }
                    }
                }
                else
                {
                    outParam = "收款员取消读卡！";
                    return -1;
                }
                #endregion
                #region 调用读卡接口
                JObject infos2 = new JObject();
                infos2.Add("data", CheckInfo);
                // Same center call and error handling as in readCard, but with the type-specific
                // CheckInfo body.
                JObject authRtn2 = invoker.invokeCenterService("1101", JsonHelper.setCenterInpar_ReadCard("1101", infos2));
                if (JsonHelper.parseCenterRtnValue(authRtn2, out errMsg) != 0)
                {
                    outParam = "读卡失败：" + errMsg;
                    return -1;
                }
                else
                {
                    outParam = authRtn2.ToString();
                    // Global.pat.insuplc_admdvs is replaced by the area in the 1101 response, so
                    // the card-string value set earlier in the 03 branch lasts only until this
                    // point.
                    Global.pat.insuplc_admdvs = JsonHelper.getDestValue(JObject.Parse(outParam), "output.insuinfo.insuplc_admdvs");
                }
                #endregion
                outParam = outParam.Replace(@"\", "").Replace("\"{", "{").Replace("}\"", "}");
                return 0;
            }//总try
            catch (Exception ex)
            {
                outParam = "异常：" + ex.Message;
                return -1;
            }
            #endregion

        }



        /// <summary>
        /// Verifies the certificate again at settlement time without showing a dialog. The branch
        /// is chosen from Global.pat.mdtrtcertType, so an earlier card read or GetRegPatInfo must
        /// have set it. Unlike readCard, it does not take insuplc_admdvs from the 1101 response. On
        /// success outParam holds the flattened response.
        /// </summary>
        public int JSCheckInfo(string sFYXX, out string outParam)
        {
            outParam = "";
            string errMsg = "";
            string filterStr = "";
            Global.pat.mdtrtarea_admvs = "610199";
            ChooseCard chooseCardForm = new ChooseCard();
            string cert;
            CardReader_SX cardReader = new CardReader_SX();
            InvokeHelper invoker = new InvokeHelper();
            JObject CheckInfo = new JObject();
            #region 读卡
            try
            {
                // Type 01 runs CertDecode again with the stored patient name, which gives a new
                // certificate number for this settlement.
                if (Global.pat.mdtrtcertType == "01")
                {
                    Global.pat.mdtrtcertType = "01";
                    Global.pat.certType = "01";
                    if (cardReader.CertDecode(Global.pat.name, Global.user.ID, Global.inf.hospitalNO, Global.pat.mdtrtarea_admvs, out cert, out errMsg) != 0)
                    {
                        outParam = "调用医保电子凭证失败：" + cert;
                        return -1;
                    }
                    else
                    {
                        Global.pat.mdtrtcertNO = cert;
                    }
                    CheckInfo.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                    CheckInfo.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                    CheckInfo.Add("card_sn", "");
                    CheckInfo.Add("begntime", "");
                    CheckInfo.Add("psn_cert_type", "");
                    CheckInfo.Add("certno", "");
                    CheckInfo.Add("psn_name", "");

                }
                if (Global.pat.mdtrtcertType == "02")
                {
                    // For an ID card, ReadIDcard_JS performs the settlement check that its error
                    // text calls 验密, using the stored certificate number and name.
                    if (cardReader.ReadIDcard_JS(Global.pat.mdtrtcertNO, Global.pat.name, out cert, out errMsg) != 0)
                    {
                        outParam = "身份证结算验密异常ReadIDcard_JS：" + errMsg;
                        return -1;
                    }
                    else
                    {
                        // CheckInfo is filled before mdtrtcertNO is replaced, so 1101 receives the
                        // stored ID number while Global.pat keeps the value ReadIDcard_JS
                        // returned.
                        CheckInfo.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                        CheckInfo.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                        CheckInfo.Add("card_sn", Global.pat.card.SN);
                        CheckInfo.Add("begntime", "");
                        CheckInfo.Add("psn_cert_type", Global.pat.certType);
                        CheckInfo.Add("certno", Global.pat.certNO);
                        CheckInfo.Add("psn_name", Global.pat.name);
                        Global.pat.mdtrtcertNO = cert;

                    }
                }
                if (Global.pat.mdtrtcertType == "03")
                {
                    //读取卡信息，卡芯片加密的卡或人员信息数据
                    if (cardReader.ReadCard(out cert, out errMsg) != 0)
                    {
                        outParam = "社保卡读卡异常ReadCard：" + errMsg;
                        return -1;
                    }
                    else
                    {
                        // The area is taken from the card string only when
                        // Global.pat.insuplc_admdvs is empty. GetSettlementHisInfo clears it for
                        // "M5" and so leads to this fallback.
                        if (Global.pat.insuplc_admdvs == "")
                            Global.pat.insuplc_admdvs = tools.getDestPosStrBySpliter(cert, 4, "|");

                        string mdt_certno = cert;

                        if (cardReader.ReaddCard_JS(sFYXX, out cert, out errMsg) != 0)
                        {
                            outParam = "社保卡结算验密异常ReaddCard_JS：" + errMsg;
                            return -1;
                        }
                        else
                        {
                            Global.pat.mdtrtcertNO = cert;
                            Global.pat.certType = "90";
                            Global.pat.mdtrtcertType = "03";
                            Global.pat.certNO = "";
                            Global.pat.card.NO = "";

                            CheckInfo.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                            CheckInfo.Add("mdtrt_cert_no", mdt_certno);
                            CheckInfo.Add("card_sn", "");
                            CheckInfo.Add("begntime", "");
                            CheckInfo.Add("psn_cert_type", "");
                            CheckInfo.Add("certno", "");
                            CheckInfo.Add("psn_name", "");

                        }

                    }
                }
                #endregion
                #region 调用读卡接口
                // When mdtrtcertType matched none of 01, 02 or 03, CheckInfo is empty and 1101 is
                // still called with it.
                JObject infos = new JObject();
                infos.Add("data", CheckInfo);
                JObject authRtn = invoker.invokeCenterService("1101", JsonHelper.setCenterInpar_ReadCard("1101", infos));
                if (JsonHelper.parseCenterRtnValue(authRtn, out errMsg) != 0)
                {
                    outParam = "读卡失败：" + errMsg;
                    return -1;
                }
                else
                {
                    outParam = authRtn.ToString();
                    // Flattens the response the same way as readCard. For example,
                    // "data":"{\"a\":1}" becomes "data":{"a":1}.
                    outParam = outParam.Replace(@"\", "").Replace("\"{", "{").Replace("}\"", "}");
                    return 0;
                }
                #endregion
            }//总try
            catch (Exception ex)
            {
                outParam = "异常：" + ex.Message;
                return -1;
            }

        }


        /// <summary>
        /// 患者参保信息展示接口
        /// </summary>
        /// <param name="patInfo"></param>
        /// <param name="outparam"></param>
        /// <returns></returns>
        public int showPatInfo(string patInfo, out string outparam)
        {
            // Sends the 1101 output to the insurance service labelled 患者信息编码转换 (code 09010054) and
            // shows the result in PatientInsuInfo. On OK it returns the original JSON with
            // selectedInsuInfo and selectedIdInfo added ahead of output, and records the chosen
            // insurance area in Global.pat.
            outparam = "";
            // patInfo is the flattened readCard result, and its output member must be object text.
            // The parsing and the service call that follow happen before the try, so invalid input
            // throws to the caller instead of returning -1.
            JObject jo = JObject.Parse(patInfo);
            //1、获取跨省读卡的参保人信息
            JObject joOut = JObject.Parse(JsonHelper.getDestValue(jo, "output"));

            JArray jaParams = new JArray();
            JObject joParam = new JObject();
            joParam.Add("hospitalDr", Global.inf.hospitalDr);
            joParam.Add("interfaceDr", Global.inf.interfaceDr);
            joParam.Add("output", joOut);
            jaParams.Add(joParam);
            JObject joInsurance = new JObject();
            joInsurance.Add("code", "09010054");
            joInsurance.Add("params", jaParams);

            InvokeHelper invoker = new InvokeHelper();
            // The service reply goes straight to the form constructor without a return-code check.
            // What the grid shows depends on PatientInsuInfo's handling of that reply.
            JObject codeRtn = invoker.invokeInsuService(joInsurance.ToString(), "患者信息编码转换");
            PatientInsuInfo form = new PatientInsuInfo(codeRtn);
            try
            {
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                {
                    JArray jaInsuinfo = JArray.Parse(JsonHelper.getDestValue(joOut, "insuinfo"));
                    JArray jaIdetinfo = JArray.Parse(JsonHelper.getDestValue(joOut, "idetinfo"));
                    // The form's selected row indexes pick the matching entries from insuinfo and
                    // idetinfo. An index outside the array throws and is reported with the label
                    // 患者参保信息展示.
                    JObject joSelectedInsuInfo = (JObject)jaInsuinfo[form.insuInfoIndex];
                    JObject joSelectedIdInfo;
                    // An empty idetinfo gives an empty selectedIdInfo object, which
                    // insertPatCurInsuInfo can still parse.
                    if (jaIdetinfo.Count != 0)
                    {
                        joSelectedIdInfo = (JObject)jaIdetinfo[form.idInfoIndex];
                    }
                    else
                    {
                        joSelectedIdInfo = new JObject();
                    }

                    // The chosen insurance entry is tagged with the current certificate type and
                    // number. These are the selectedInsuInfo paths GetRegPatInfo reads for "Z2".
                    joSelectedInsuInfo.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                    joSelectedInsuInfo.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                    // AddBeforeSelf puts the two new members ahead of output in property order.
                    // setGlobalPatAfaterShowPatInfo and insertPatCurInsuInfo find them by name.
                    jo.Property("output").AddBeforeSelf(new JProperty("selectedInsuInfo", joSelectedInsuInfo));
                    jo.Property("output").AddBeforeSelf(new JProperty("selectedIdInfo", joSelectedIdInfo));
                    // Global.pat.insuplc_admdvs is read from the grid cell of the selected row,
                    // not from the JSON entry. A row with a null cell value throws here.
                    Global.pat.insuplc_admdvs = form.dgvInsuInfo.Rows[form.insuInfoIndex].Cells["insuplc_admdvs"].Value.ToString();//全局设置
                    outparam = jo.ToString();
                    return 0;
                }
                else
                {
                    outparam = JsonHelper.setExceptionJson(-1, "门诊读卡", "收款员取消读卡").ToString();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                outparam = JsonHelper.setExceptionJson(-1, "患者参保信息展示", ex.Message).ToString();
                return -1;
            }

        }
        /// <summary>
        /// 保存全局参保人信息
        /// </summary>
        /// <param name="patInfo"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int setGlobalPatAfaterShowPatInfo(string patInfo, out string errMsg)
        {
            // Expects the JSON produced by showPatInfo, reading identity from output.baseinfo and
            // insurance fields from selectedInsuInfo. Only a parse failure or an exception inside
            // getDestValue reaches the catch. Absent keys give whatever that helper returns for
            // them.
            errMsg = "";
            try
            {
                JObject jo = JObject.Parse(patInfo);
                Global.pat.certNO = JsonHelper.getDestValue(jo, "output.baseinfo.certno");
                Global.pat.psn_no = JsonHelper.getDestValue(jo, "output.baseinfo.psn_no");
                Global.pat.gend = JsonHelper.getDestValue(jo, "output.baseinfo.gend");
                Global.pat.brdy = JsonHelper.getDestValue(jo, "output.baseinfo.brdy");
                Global.pat.naty = JsonHelper.getDestValue(jo, "output.baseinfo.naty");
                Global.pat.age = JsonHelper.getDestValue(jo, "output.baseinfo.age");
                Global.pat.certType = JsonHelper.getDestValue(jo, "output.baseinfo.psn_cert_type");
                Global.pat.name = JsonHelper.getDestValue(jo, "output.baseinfo.psn_name");
                Global.pat.insuplc_admdvs = JsonHelper.getDestValue(jo, "selectedInsuInfo.insuplc_admdvs");
                Global.pat.psn_insu_date = JsonHelper.getDestValue(jo, "selectedInsuInfo.psn_insu_date");
                Global.pat.cvlserv_flag = JsonHelper.getDestValue(jo, "selectedInsuInfo.cvlserv_flag");
                Global.pat.balc = JsonHelper.getDestValue(jo, "selectedInsuInfo.balc");
                Global.pat.emp_name = JsonHelper.getDestValue(jo, "selectedInsuInfo.emp_name");
                Global.pat.psn_type = JsonHelper.getDestValue(jo, "selectedInsuInfo.psn_type");
                Global.pat.psn_insu_stas = JsonHelper.getDestValue(jo, "selectedInsuInfo.psn_insu_stas");
                Global.pat.insuType = JsonHelper.getDestValue(jo, "selectedInsuInfo.insutype");
                Global.pat.paus_insu_date = JsonHelper.getDestValue(jo, "selectedInsuInfo.paus_insu_date");
                return 0;
            }
            catch (Exception ex)
            {
                errMsg = "获取患者信息发生异常：" + ex.Message;
                return -1;
            }
        }



        /// <summary>
        /// 获取HIS信息-医保登记参数
        /// </summary>
        /// <param name="regInfo"></param>
        /// <returns></returns>
        public int showInPatRegisterForm(out string regInfo)
        {
            // Builds the admission registration. It fetches diagnoses from HIS, presets insurance
            // type, medical type "21" and the settlement way in OutpatientRegistration, and on OK
            // returns mdtrtinfo plus diseinfo as JSON. It also stores disCode, disName and medType
            // on Global.pat.
            string diaRtn;
            //1、获取诊断信息
            if (hIS.getPatDiagnoses(Global.pat, out diaRtn) != 0)
            {
                // The diagnosis fetch and its parsing run before the try. A failure returns the
                // message wrapped by setExceptionJson, and a success string that is not JSON
                // throws to the caller.
                regInfo = JsonHelper.setExceptionJson(-1, "getPatDiagnoses", diaRtn).ToString();
                return -1;
            }
            JObject joDiaRtn = JObject.Parse(diaRtn);
            JObject joRegInfo = new JObject();
            try
            {
                #region 拆分医保登记参数
                JArray jaDiseinfo = JArray.Parse(JsonHelper.getDestValue(joDiaRtn, "diseinfo"));
                string daiDiseCode = "";
                string daiDiseName = "";

                JArray jaSaveDiag = new JArray();
                JArray jaAllDiaObj = new JArray();
                JArray jaOpdAt = new JArray();

                for (int i = 0; i < jaDiseinfo.Count; i++)
                {
                    // Every diagnosis gets diag_dept set to the admission department name. Types 1
                    // to 4 also get a readable diag_type_name for the grid, and other types get
                    // none.
                    jaDiseinfo[i]["diag_dept"] = JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.adm_dept_name");
                    string diagType = JsonHelper.getDestValue((JObject)jaDiseinfo[i], "diag_type");
                    switch (diagType)
                    {
                        case "1":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "西医主要诊断";
                            break;
                        case "2":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "西医其他诊断";
                            break;
                        case "3":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "中医主病诊断";
                            break;
                        case "4":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "中医主证诊断";
                            break;
                    }

                    // diaTypeCode is read with the indexer. An entry without that key makes
                    // ToString throw a NullReferenceException, which the catch reports as a
                    // registration display error.
                    if (((JObject)jaDiseinfo[i])["diaTypeCode"].ToString() == "ADD")
                    {
                        //添加主要诊断
                        jaSaveDiag.Add(jaDiseinfo[i]);
                    }
                    if (((JObject)jaDiseinfo[i])["diaTypeCode"].ToString() == "OPD")
                    {
                        jaOpdAt.Add(jaDiseinfo[i]);
                    }
                }

                // ADD entries win, and OPD entries are used only when there are no ADD entries.
                // For example, codes [OPD, ADD, OPD] give a one-item list with the ADD entry, and
                // [OPD, OPD] give both OPD entries.
                if (jaSaveDiag.Count > 0)
                {
                    // DeepClone detaches the chosen entries, so the diag_srt_no numbering below
                    // does not change jaDiseinfo.
                    jaAllDiaObj = (JArray)jaSaveDiag.DeepClone();
                }
                else
                {
                    jaAllDiaObj = (JArray)jaOpdAt.DeepClone();
                }

                for (int i = 0; i < jaAllDiaObj.Count; i++)
                {
                    // Numbers diagnoses from 1 in list order. If several carry maindiag_flag "1",
                    // the last one sets daiDiseCode and daiDiseName. An entry without
                    // maindiag_flag throws into the catch.
                    jaAllDiaObj[i]["diag_srt_no"] = i + 1;
                    if (((JObject)jaAllDiaObj[i])["maindiag_flag"].ToString() == "1")
                    {
                        daiDiseCode = ((JObject)jaAllDiaObj[i])["diag_code"].ToString();
                        daiDiseName = ((JObject)jaAllDiaObj[i])["diag_name"].ToString();
                    }
                }

                OutpatientRegistration f = new OutpatientRegistration();

                #region 参保类型赋值
                // The combo box DataSource must be a DataTable with Code and Name columns.
                // Otherwise the as cast gives null and Rows throws.
                System.Data.DataTable dtInsuranceType = f.dblkcbxInsuranceType.DataSource as System.Data.DataTable;
                int idtInsuranceType = 0;
                for (int i = 0; i < dtInsuranceType.Rows.Count; i++)
                {
                    // When several rows match, the last match sets the text. When none matches,
                    // the box and f.insuType keep what the form set up on its own.
                    if (dtInsuranceType.Rows[i]["Code"].ToString() == Global.pat.insuType)
                    {
                        idtInsuranceType = i;
                        f.dblkcbxInsuranceType.Text = dtInsuranceType.Rows[i]["Name"].ToString();
                        f.insuType = dtInsuranceType.Rows[i]["Code"].ToString();
                    }
                }
                #endregion

                #region 就医类型赋值
                System.Data.DataTable dtMedicalType = f.dblkcbxMedicalType.DataSource as System.Data.DataTable;
                for (int i = 0; i < dtMedicalType.Rows.Count; i++)
                {
                    if (dtMedicalType.Rows[i]["Code"].ToString() == "21")
                    {
                        f.dblkcbxMedicalType.Text = dtMedicalType.Rows[i]["Name"].ToString();
                        f.med_type = dtMedicalType.Rows[i]["Code"].ToString();
                    }
                }
                #endregion

                #region 结算方式赋值
                //insuplc_admdvs
                string psn_setlway_match = "02";
                // The settlement way defaults to "02" and becomes "01" when the insurance area
                // does not start with "6101". For example, an area starting 6101 keeps 02 and any
                // other prefix gives 01. An area shorter than four characters makes Substring
                // throw into the catch.
                if (Global.pat.insuplc_admdvs.Substring(0, 4) != "6101") psn_setlway_match = "01";
                System.Data.DataTable dtSettelmentWay = f.dblkcbxSettelmentWay.DataSource as System.Data.DataTable;
                for (int i = 0; i < dtSettelmentWay.Rows.Count; i++)
                {
                    if (dtSettelmentWay.Rows[i]["Code"].ToString() == psn_setlway_match)
                    {
                        f.dblkcbxSettelmentWay.Text = dtSettelmentWay.Rows[i]["Name"].ToString();
                        f.psn_setlway = dtSettelmentWay.Rows[i]["Code"].ToString();
                    }
                }
                #endregion

                // The final diagnosis list is converted to a DataTable through Json.NET's
                // DataTable conversion for the form's grid. The same list, with its diag_srt_no
                // values, is later sent as diseinfo.
                f.DtDiagnose = jaAllDiaObj.ToObject(typeof(System.Data.DataTable)) as System.Data.DataTable;
                #endregion

                if (f.ShowDialog() == DialogResult.OK)
                {
                    string dise_code = "";
                    string dise_name = "";

                    // diseCodg and diseName are what the cashier left selected on the form. They
                    // are sent as dise_codg and dise_name and become Global.pat.disCode and
                    // disName.
                    dise_code = f.diseCodg;
                    dise_name = f.diseName;
                    #region
                    string adm_diag_dscr = JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.adm_diag_dscr");
                    //切换界面获取不到，取主要诊断
                    if (adm_diag_dscr == "") adm_diag_dscr = JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.dscg_maindiag_name");

                    //登记信息
                    JObject mdtrtInfo = new JObject();
                    // mdtrtinfo mixes HIS diagnosis data, the form's choices (med_type, operation
                    // code and name) and Global.pat identity. birctrl_matn_date and exp_content
                    // are always sent empty.
                    mdtrtInfo.Add("psn_no", Global.pat.psn_no);
                    mdtrtInfo.Add("insutype", Global.pat.insuType);
                    mdtrtInfo.Add("coner_name", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.coner_name"));
                    mdtrtInfo.Add("tel", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.tel"));
                    mdtrtInfo.Add("begntime", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.begntime"));
                    mdtrtInfo.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                    mdtrtInfo.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                    mdtrtInfo.Add("med_type", f.med_type);
                    mdtrtInfo.Add("ipt_no", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.ipt_no"));
                    mdtrtInfo.Add("medrcdno", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.medrcdno"));
                    mdtrtInfo.Add("atddr_no", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.atddr_no"));
                    mdtrtInfo.Add("chfpdr_name", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.chfpdr_name"));
                    mdtrtInfo.Add("adm_diag_dscr", adm_diag_dscr);
                    mdtrtInfo.Add("adm_dept_codg", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.adm_dept_codg"));
                    mdtrtInfo.Add("adm_dept_name", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.adm_dept_name"));
                    mdtrtInfo.Add("adm_bed", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.adm_bed"));
                    mdtrtInfo.Add("dscg_maindiag_code", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.dscg_maindiag_code"));
                    mdtrtInfo.Add("dscg_maindiag_name", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.dscg_maindiag_name"));
                    mdtrtInfo.Add("main_cond_dscr", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.main_cond_dscr"));
                    mdtrtInfo.Add("dise_codg", dise_code);
                    mdtrtInfo.Add("dise_name", dise_name);
                    mdtrtInfo.Add("oprn_oprt_code", f.oprn_oprt_code);
                    mdtrtInfo.Add("oprn_oprt_name", f.oprn_oprt_name);
                    mdtrtInfo.Add("fpsc_no", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.fpsc_no"));
                    mdtrtInfo.Add("matn_type", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.matn_type"));
                    mdtrtInfo.Add("birctrl_type", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.birctrl_type"));
                    mdtrtInfo.Add("latechb_flag", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.latechb_flag"));
                    mdtrtInfo.Add("geso_val", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.geso_val"));
                    mdtrtInfo.Add("fetts", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.fetts"));
                    mdtrtInfo.Add("fetus_cnt", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.fetus_cnt"));
                    mdtrtInfo.Add("pret_flag", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.pret_flag"));
                    mdtrtInfo.Add("birctrl_matn_date", "");
                    mdtrtInfo.Add("dise_type_code", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.dise_type_code"));
                    mdtrtInfo.Add("exp_content", "");
                    // insuplc_admdvs is the patient's insurance area, while mdtrtarea_admvs is the
                    // hospital's configured Global.inf.areaCode. GetRegPatInfo may have replaced
                    // that value.
                    mdtrtInfo.Add("insuplc_admdvs", Global.pat.insuplc_admdvs);
                    mdtrtInfo.Add("mdtrtarea_admvs", Global.inf.areaCode);

                    joRegInfo.Add("mdtrtinfo", mdtrtInfo);
                    joRegInfo.Add("diseinfo", jaAllDiaObj);

                    //全局设置
                    Global.pat.disCode = dise_code;
                    // Only the OK path updates Global.pat. Cancelling returns -1 and leaves
                    // disCode, disName and medType unchanged.
                    Global.pat.disName = dise_name;
                    Global.pat.medType = f.med_type;

                    regInfo = joRegInfo.ToString();
                    return 0;
                    #endregion
                    
                }
                else
                {
                    regInfo = "收费员取消操作！";
                    return -1;
                }

            }//总try
            catch (Exception ex)
            {
                // Covers parsing, missing keys, a short area code and form errors. The message is
                // plain text, not setExceptionJson, unlike the diagnosis-fetch failure above.
                regInfo = "登记界面显示异常：" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// 核对姓名是否一致
        /// </summary>
        /// <param name="insuName"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int checkName(string insuName, out string errMsg)
        {
            // Compares the HIS patient name at result.patName with the insurance name using
            // ordinal string equality, so any difference in spacing or character width counts as a
            // mismatch. Returns 0 on a match, and -1 with errMsg for a mismatch, a HIS failure or
            // a parse exception.
            try
            {
                errMsg = "";
                string infoRtn = "";
                if (hIS.GetHisPatBaseInfo(out infoRtn) != 0)
                {
                    errMsg = infoRtn;
                    return -1;
                }
                string hisName = JsonHelper.getDestValue(JObject.Parse(infoRtn), "result.patName");
                if (hisName != insuName)
                {
                    errMsg = "患者姓名(" + hisName + ")与参保人姓名(" + insuName + ")不一致，请检查！";
                    return -1;
                }
                return 0;

            }
            catch (Exception ex)
            {
                errMsg = "核对HIS与医保平台姓名一致性发生异常：" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        ///  展示出院登记界面
        /// </summary>
        /// <param name="funNO"></param>
        /// <param name="joSumFee"></param>
        /// <param name="joHisRtnInfo"></param>
        /// <param name="outParam"></param>
        /// <returns></returns>
        public int showDischargeRegisterForm(string funNO, JObject joSumFee, JObject joHisRtnInfo, out string outParam)
        {
            // Prepares the discharge form and returns JSON with three parts: DischargeRegister
            // (dscginfo plus the ADD diagnoses), Settlement (the body preSettlement sends to the
            // settlement function) and errorCode 0. The amounts come from joSumFee and the visit
            // details from joHisRtnInfo.
            outParam = "";
            //1、展示结算前信息
            try
            {
                #region 拆分参数
                JArray jaDiseinfo = JArray.Parse(JsonHelper.getDestValue(joHisRtnInfo, "diseinfo"));
                //展示界面
                OutpatientRegistration f = new OutpatientRegistration();
                // The preset boxes are filled from Global.pat codes and then locked further down
                // when a value was found. A box stays editable only when its code matched no row.
                f.dblkcbxInsuranceType.Enabled = true;
                System.Data.DataTable dtInsuranceType = f.dblkcbxInsuranceType.DataSource as System.Data.DataTable;
                int idtInsuranceType = 0;
                for (int i = 0; i < dtInsuranceType.Rows.Count; i++)
                {
                    if (dtInsuranceType.Rows[i]["Code"].ToString() == Global.pat.insuType)
                    {
                        idtInsuranceType = i;
                        f.dblkcbxInsuranceType.Text = dtInsuranceType.Rows[i]["Name"].ToString();
                        f.insuType = dtInsuranceType.Rows[i]["Code"].ToString();
                    }
                }

                System.Data.DataTable dtMedicalType = f.dblkcbxMedicalType.DataSource as System.Data.DataTable;
                for (int i = 0; i < dtMedicalType.Rows.Count; i++)
                {
                    if (dtMedicalType.Rows[i]["Code"].ToString() == Global.pat.medType)
                    {
                        f.dblkcbxMedicalType.Text = dtMedicalType.Rows[i]["Name"].ToString();
                        f.med_type = dtMedicalType.Rows[i]["Code"].ToString();
                    }
                }
                // Medical type is first preset from Global.pat.medType. When RYorCY is "1", code
                // "21" overrides that preset.
                if (Global.pat.RYorCY == "1")
                {
                    System.Data.DataTable dtMedicalType1 = f.dblkcbxMedicalType.DataSource as System.Data.DataTable;
                    for (int i = 0; i < dtMedicalType1.Rows.Count; i++)
                    {
                        if (dtMedicalType1.Rows[i]["Code"].ToString() == "21")
                        {
                            f.dblkcbxMedicalType.Text = dtMedicalType1.Rows[i]["Name"].ToString();
                            f.med_type = dtMedicalType1.Rows[i]["Code"].ToString();
                        }
                    }
                }

                System.Data.DataTable dtSettelmentWay = f.dblkcbxSettelmentWay.DataSource as System.Data.DataTable;
                //insuplc_admdvs
                string psn_setlway_match = "02";
                // Same rule as in the admission form: prefix "6101" keeps settlement way "02", and
                // any other prefix gives "01".
                if (Global.pat.insuplc_admdvs.Substring(0, 4) != "6101") psn_setlway_match = "01";
                for (int i = 0; i < dtSettelmentWay.Rows.Count; i++)
                {
                    if (dtSettelmentWay.Rows[i]["Code"].ToString() == psn_setlway_match)
                    {
                        f.dblkcbxSettelmentWay.Text = dtSettelmentWay.Rows[i]["Name"].ToString();
                        f.psn_setlway = dtSettelmentWay.Rows[i]["Code"].ToString();
                    }
                }
                System.Data.DataTable dtDisease = f.dblkcbxDisease.DataSource as System.Data.DataTable;
                for (int i = 0; i < dtDisease.Rows.Count; i++)
                {
                    // The disease box is preset from Global.pat.DiseasecCode. preSettlement fills
                    // that only when RYorCY is "2" and medType is "26".
                    if (dtDisease.Rows[i]["Code"].ToString() == Global.pat.DiseasecCode)
                    {
                        f.dblkcbxDisease.Text = dtDisease.Rows[i]["Name"].ToString();
                        f.diseCodg = dtDisease.Rows[i]["Code"].ToString();
                    }
                }
                // Locking happens after all presets, so the cashier can change only the boxes
                // whose code was not found.
                if (f.dblkcbxInsuranceType.Text != "") f.dblkcbxInsuranceType.Enabled = false;
                if (f.dblkcbxMedicalType.Text != "") f.dblkcbxMedicalType.Enabled = false;
                if (f.dblkcbxDisease.Text != "") f.dblkcbxDisease.Enabled = false;


                JArray jaAllDiaObj = new JArray();
                string dis_diag_code = "";
                string dis_diag_name = "";
                for (int i = 0; i < jaDiseinfo.Count; i++)
                {
                    jaDiseinfo[i]["diag_dept"] = JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.adm_dept_name");
                    string diagType = JsonHelper.getDestValue((JObject)jaDiseinfo[i], "diag_type");
                    switch (diagType)
                    {
                        case "1":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "西医主要诊断";
                            break;
                        case "2":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "西医其他诊断";
                            break;
                        case "3":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "中医主病诊断";
                            break;
                        case "4":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "中医主证诊断";
                            break;
                    }
                }
                for (int i = 0; i < jaDiseinfo.Count; i++)
                {
                    // Only ADD diagnoses go to the discharge list, with no OPD fallback, so HIS
                    // data without ADD entries gives an empty diseinfo.
                    if (((JObject)jaDiseinfo[i])["diaTypeCode"].ToString() == "ADD")
                    {
                        //添加主要诊断
                        jaAllDiaObj.Add(jaDiseinfo[i]);
                    }
                }

                for (int i = 0; i < jaAllDiaObj.Count; i++)
                {
                    jaAllDiaObj[i]["diag_srt_no"] = i + 1;
                    string diaTypeCode = ((JObject)jaAllDiaObj[i])["diaTypeCode"].ToString();
                    string maindiag_flag = ((JObject)jaAllDiaObj[i])["maindiag_flag"].ToString();
                    string diag_type = ((JObject)jaAllDiaObj[i])["diag_type"].ToString();
                    // An entry counts as the discharge main diagnosis if any of the three flags
                    // holds, and the last such entry wins. For example, entries [diag_type 2 with
                    // maindiag_flag 1] then [diag_type 1] leave the second entry's code.
                    if (diaTypeCode == "DIS" || maindiag_flag == "1" || diag_type == "1")
                    {
                        dis_diag_code = ((JObject)jaAllDiaObj[i])["diag_code"].ToString();
                        dis_diag_name = ((JObject)jaAllDiaObj[i])["diag_name"].ToString();
                    }
                    // Each diagnosis gets the current Global.pat.mdtrtID, so diseinfo can go to
                    // 2402 together with dscginfo.
                    jaAllDiaObj[i]["mdtrt_id"] = new JObject();
                    jaAllDiaObj[i]["mdtrt_id"] = Global.pat.mdtrtID;
                }
                // These are stored before the dialog opens, so they change even when the cashier
                // cancels.
                Global.pat.discDiagCode = dis_diag_code;
                Global.pat.discDiagName = dis_diag_name;
                f.DtDiagnose = jaAllDiaObj.ToObject(typeof(System.Data.DataTable)) as System.Data.DataTable;
                #endregion
                if (f.ShowDialog() == DialogResult.OK)
                {
                    #region
                    string dscg_maindiag_code = f.diseCodg;
                    string dscg_maindiag_name = f.diseName;
                    // A blank disease selection on the form falls back to HIS's discharge main
                    // diagnosis code and name.
                    if (string.IsNullOrEmpty(f.diseCodg))
                    {
                        dscg_maindiag_code = JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.dscg_maindiag_code");
                    }
                    if (string.IsNullOrEmpty(f.diseName))
                    {
                        dscg_maindiag_name = JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.dscg_maindiag_name");
                    }

                    // For RYorCY "2", medType "26" forces the disease from Global.pat.DiseasecCode
                    // and DiseasecName. Any other medType replaces the form's insurance type with
                    // Global.pat.insuType.
                    if (Global.pat.RYorCY == "2")
                    {
                        if (Global.pat.medType == "26")
                        {
                            dscg_maindiag_code = Global.pat.DiseasecCode;
                            dscg_maindiag_name = Global.pat.DiseasecName;
                        }
                        else
                        {
                            f.insuType = Global.pat.insuType;
                        }
                    }
                    //出院登记
                    JObject dscginfo = new JObject();
                    dscginfo.Add("mdtrt_id", Global.pat.mdtrtID);
                    dscginfo.Add("psn_no", Global.pat.psn_no);
                    dscginfo.Add("insutype", f.insuType);
                    // endtime and the Settlement dscgTime both use Global.Set.hisDischargeTime.
                    // GetRegPatInfo for "Z6" or GetSettlementHisInfo set it, formatted as
                    // yyyy-MM-dd HH:mm:ss.
                    dscginfo.Add("endtime", Global.Set.hisDischargeTime);
                    dscginfo.Add("dise_codg", dscg_maindiag_code);
                    dscginfo.Add("dise_name", dscg_maindiag_name);
                    dscginfo.Add("oprn_oprt_code", f.oprn_oprt_code);
                    dscginfo.Add("oprn_oprt_name", f.oprn_oprt_name);
                    dscginfo.Add("fpsc_no", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.fpsc_no"));
                    dscginfo.Add("matn_type", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.matn_type"));
                    dscginfo.Add("birctrl_type", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.birctrl_type"));
                    dscginfo.Add("latechb_flag", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.latechb_flag"));
                    dscginfo.Add("geso_val", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.geso_val"));
                    dscginfo.Add("fetts", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.fetts"));
                    dscginfo.Add("fetus_cnt", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.fetus_cnt"));
                    dscginfo.Add("pret_flag", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.pret_flag"));
                    dscginfo.Add("birctrl_matn_date", "");
                    // cop_flag is fed from mdtrtinfo.dise_type_code. The dscg_* department and bed
                    // fields reuse the admission values, and dscg_way is fixed at "1".
                    dscginfo.Add("cop_flag", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.dise_type_code"));
                    dscginfo.Add("dscg_dept_codg", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.adm_dept_codg"));
                    dscginfo.Add("dscg_dept_name", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.adm_dept_name"));
                    dscginfo.Add("dscg_bed", JsonHelper.getDestValue(joHisRtnInfo, "mdtrtinfo.adm_bed"));
                    dscginfo.Add("dscg_way", "1");
                    dscginfo.Add("die_date", "");
                    dscginfo.Add("exp_content", "");
                    dscginfo.Add("insuplc_admdvs", Global.pat.insuplc_admdvs);
                    dscginfo.Add("mdtrtarea_admvs", Global.inf.areaCode);

                    JObject joDischargeRegister = new JObject();
                    joDischargeRegister.Add("dscginfo", dscginfo);
                    joDischargeRegister.Add("diseinfo", jaAllDiaObj);

                    //settlement
                    JObject settlement = new JObject();
                    settlement.Add("psn_no", Global.pat.psn_no);
                    // chrg_bchno is the HIS admission id as text. uploadFeeToCenter stamps the
                    // same value on every fee row, which links this settlement to the uploaded
                    // fees.
                    settlement.Add("chrg_bchno", Global.pat.adm_Dr.ToString());
                    settlement.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                    settlement.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                    settlement.Add("med_type", Global.pat.medType);
                    // Amounts are copied as strings from the getSumFee result fields Sumamt,
                    // FullOwnPayAmount, OverLimitAmount and PreSelfPayAmount. No arithmetic is
                    // done here.
                    settlement.Add("medfee_sumamt", JsonHelper.getDestValue(joSumFee, "data.Sumamt"));
                    settlement.Add("psn_setlway", f.psn_setlway);
                    settlement.Add("mdtrt_id", Global.pat.mdtrtID);
                    settlement.Add("acct_used_flag", f.personAccountUsedFlag);
                    settlement.Add("insutype", f.insuType);
                    settlement.Add("invono", "");
                    settlement.Add("mid_setl_flag", "0");
                    settlement.Add("fulamt_ownpay_amt", JsonHelper.getDestValue(joSumFee, "data.FullOwnPayAmount"));
                    settlement.Add("overlmt_selfpay", JsonHelper.getDestValue(joSumFee, "data.OverLimitAmount"));
                    settlement.Add("preselfpay_amt", JsonHelper.getDestValue(joSumFee, "data.PreSelfPayAmount"));
                    settlement.Add("dscgTime", Global.Set.hisDischargeTime);
                    settlement.Add("exp_content", "");
                    settlement.Add("minpacunt_drug_trac_cnt", Global.Set.minpacunt_drug_trac_cnt);
                    settlement.Add("mcs_trac_cnt", Global.Set.mcs_trac_cnt);

                    JObject foreRtn = new JObject();
                    foreRtn.Add("DischargeRegister", joDischargeRegister);
                    foreRtn.Add("Settlement", settlement);
                    foreRtn.Add("errorCode", 0);

                    outParam = foreRtn.ToString();
                    return 0;
                    #endregion
                }
                else
                {
                    outParam = "收款员取消结算";
                    return -1;
                }
            }//总try
            catch (Exception ex)
            {
                outParam = "showDischargeRegisterForm 异常：" + ex.Message;
                return -1;
            }
        }
        /// <summary>
        /// 获取HIS信息-医保登记参数
        /// </summary>
        /// <param name="regInfo"></param>
        /// <returns></returns>
        public int showOutPatRegisterForm(out string regInfo)
        {
            // Builds the outpatient registration. It fetches HIS diagnoses, presets medical type
            // "11" and settlement way "01", and shows every HIS diagnosis without ADD or OPD
            // filtering. On OK it returns data, mdtrtinfo, diseinfo and settlement sections and
            // stores the chosen med_type in Global.pat.medType.
            string diaRtn;
            //1、获取诊断信息
            if (hIS.getPatDiagnoses(Global.pat, out diaRtn) != 0)
            {
                regInfo = JsonHelper.setExceptionJson(-1, "getPatDiagnoses", diaRtn).ToString();
                return -1;
            }
            JObject joDiaRtn = JObject.Parse(diaRtn);
            JObject joRegInfo = new JObject();

            //result.diag
            try
            {
                #region 拆分医保登记参数
                JArray jaDiseinfo = JArray.Parse(JsonHelper.getDestValue(joDiaRtn, "diseinfo"));
                OutpatientRegistration f = new OutpatientRegistration();


                #region 参保类型赋值
                System.Data.DataTable dtInsuranceType = f.dblkcbxInsuranceType.DataSource as System.Data.DataTable;
                for (int i = 0; i < dtInsuranceType.Rows.Count; i++)
                {
                    if (dtInsuranceType.Rows[i]["Code"].ToString() == Global.pat.insuType)
                    {
                        f.dblkcbxInsuranceType.Text = dtInsuranceType.Rows[i]["Name"].ToString();
                        f.insuType = dtInsuranceType.Rows[i]["Code"].ToString();
                    }
                }
                #endregion

                #region 就医类型赋值
                System.Data.DataTable dtMedicalType = f.dblkcbxMedicalType.DataSource as System.Data.DataTable;
                for (int i = 0; i < dtMedicalType.Rows.Count; i++)
                {
                    if (dtMedicalType.Rows[i]["Code"].ToString() == "11")
                    {
                        f.dblkcbxMedicalType.Text = dtMedicalType.Rows[i]["Name"].ToString();
                        f.med_type = dtMedicalType.Rows[i]["Code"].ToString();
                    }
                }
                #endregion

                #region 结算方式赋值
                string psn_setlway_match = "01";
                System.Data.DataTable dtSettelmentWay = f.dblkcbxSettelmentWay.DataSource as System.Data.DataTable;
                for (int i = 0; i < dtSettelmentWay.Rows.Count; i++)
                {
                    if (dtSettelmentWay.Rows[i]["Code"].ToString() == psn_setlway_match)
                    {
                        f.dblkcbxSettelmentWay.Text = dtSettelmentWay.Rows[i]["Name"].ToString();
                        f.psn_setlway = dtSettelmentWay.Rows[i]["Code"].ToString();
                    }
                }
                #endregion
                // Adds readable names for diagnosis types 1 to 4, without setting diag_dept here.
                // The department is only written after the dialog closes.
                for (int i = 0; i < jaDiseinfo.Count; i++)
                {
                    string diagType = JsonHelper.getDestValue((JObject)jaDiseinfo[i], "diag_type");
                    switch (diagType)
                    {
                        case "1":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "西医主要诊断";
                            break;
                        case "2":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "西医其他诊断";
                            break;
                        case "3":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "中医主病诊断";
                            break;
                        case "4":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "中医主证诊断";
                            break;
                    }
                }

                // The grid shows jaDiseinfo itself, not a copy. Later edits to the array change
                // the diseinfo that is returned.
                f.DtDiagnose = jaDiseinfo.ToObject(typeof(System.Data.DataTable)) as System.Data.DataTable;
                #endregion
                if (f.ShowDialog() == DialogResult.OK)
                {
                    string dscg_maindiag_code = f.diseCodg;
                    string dscg_maindiag_name = f.diseName;
                    // HIS's discharge main diagnosis is used only when the form left the value
                    // blank and med_type is "14". For other types a blank selection is sent as is.
                    if (string.IsNullOrEmpty(f.diseCodg) && f.med_type == "14")
                    {
                        dscg_maindiag_code = JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.dscg_maindiag_code");
                    }
                    if (string.IsNullOrEmpty(f.diseName) && f.med_type == "14")
                    {
                        dscg_maindiag_name = JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.dscg_maindiag_name");
                    }
                    #region 生成返回参数
                    //登记信息发药时产生 acct_used_flag 是否使用个人账户支付
                    JObject data = new JObject();
                    string settlementDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    data.Add("psn_no", Global.pat.psn_no);
                    data.Add("insutype", f.insuType);
                    data.Add("begntime", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.begntime"));
                    data.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                    data.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                    // ipt_otp_no carries Global.pat.adm_Dr as a number, while
                    // settlement.chrg_bchno below carries the same id as a string.
                    data.Add("ipt_otp_no", Global.pat.adm_Dr);
                    data.Add("atddr_no", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.atddr_no"));
                    data.Add("dr_name", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.chfpdr_name"));
                    data.Add("dept_code", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.adm_dept_codg"));
                    data.Add("dept_name", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.adm_dept_name"));
                    data.Add("exp_content", "");
                    data.Add("caty", "A10");
                    joRegInfo.Add("data", data);

                    //登记信息
                    JObject mdtrtInfo = new JObject();

                    for (int i = 0; i < jaDiseinfo.Count; i++)
                    {
                        // After the dialog, every diagnosis gets vali_flag "1" and the fixed
                        // department 眼科. This overwrites any diag_dept value HIS supplied,
                        // although the grid showed the original entries.
                        jaDiseinfo[i]["vali_flag"] = new JObject();
                        jaDiseinfo[i]["vali_flag"] = "1";
                        jaDiseinfo[i]["diag_dept"] = "眼科";
                    }


                    mdtrtInfo.Add("mdtrt_id", Global.pat.mdtrtID);
                    mdtrtInfo.Add("psn_no", Global.pat.psn_no);
                    // Global.pat.medType takes the form's choice before the settlement section
                    // reads it, so mdtrtinfo and settlement carry the same med_type.
                    Global.pat.medType = f.med_type;
                    mdtrtInfo.Add("med_type", f.med_type);
                    mdtrtInfo.Add("begntime", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.begntime"));
                    mdtrtInfo.Add("main_cond_dscr", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.main_cond_dscr"));
                    mdtrtInfo.Add("dise_codg", dscg_maindiag_code);
                    mdtrtInfo.Add("dise_name", dscg_maindiag_name);
                    mdtrtInfo.Add("birctrl_type", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.birctrl_type"));
                    mdtrtInfo.Add("birctrl_matn_date", "");
                    mdtrtInfo.Add("matn_type", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.matn_type"));
                    mdtrtInfo.Add("geso_val", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.geso_val"));
                    mdtrtInfo.Add("exp_content", "");

                    //settlement
                    JObject settlement = new JObject();
                    settlement.Add("psn_no", Global.pat.psn_no);
                    settlement.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                    settlement.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                    settlement.Add("med_type", Global.pat.medType);
                    // medfee_sumamt and pub_hosp_rfom_flag are sent empty. The trace counts come
                    // from Global.Set, where GetSettlementHisInfo stores them for "M5" and "Z5".
                    settlement.Add("medfee_sumamt", "");
                    settlement.Add("psn_setlway", f.psn_setlway);
                    settlement.Add("mdtrt_id", Global.pat.mdtrtID);

                    settlement.Add("chrg_bchno", Global.pat.adm_Dr.ToString());
                    settlement.Add("acct_used_flag", f.personAccountUsedFlag);
                    settlement.Add("insutype", f.insuType);
                    settlement.Add("pub_hosp_rfom_flag", "");
                    settlement.Add("exp_content", "");
                    settlement.Add("minpacunt_drug_trac_cnt", Global.Set.minpacunt_drug_trac_cnt);
                    settlement.Add("mcs_trac_cnt", Global.Set.mcs_trac_cnt);
                    //送数算参数
                    joRegInfo.Add("mdtrtinfo", mdtrtInfo);
                    joRegInfo.Add("diseinfo", jaDiseinfo);
                    joRegInfo.Add("settlement", settlement);

                    regInfo = joRegInfo.ToString();
                    return 0;
                    #endregion
                }
                else
                {
                    regInfo = "收费员取消操作！";
                    return -1;
                }

            }//总try
            catch (Exception ex)
            {
                regInfo = "登记界面显示异常：" + ex.Message;
                return -1;
            }
        }
        /// <summary>
        /// 获取HIS信息-医保登记参数处方外
        /// </summary>
        /// <param name="regInfo"></param>
        /// <returns></returns>
        public int showOutPatRegisterFormPresc(out string regInfo)
        {
            // Builds the same sections as showOutPatRegisterForm, with two differences. A blank
            // form diagnosis always falls back to HIS's discharge main diagnosis, whatever the
            // med_type. The settlement section also leaves out the two trace-count fields.
            string diaRtn;
            //1、获取诊断信息
            if (hIS.getPatDiagnoses(Global.pat, out diaRtn) != 0)
            {
                regInfo = JsonHelper.setExceptionJson(-1, "getPatDiagnoses", diaRtn).ToString();
                return -1;
            }
            JObject joDiaRtn = JObject.Parse(diaRtn);
            JObject joRegInfo = new JObject();

            //result.diag
            try
            {
                #region 拆分医保登记参数
                JArray jaDiseinfo = JArray.Parse(JsonHelper.getDestValue(joDiaRtn, "diseinfo"));
                OutpatientRegistration f = new OutpatientRegistration();


                #region 参保类型赋值
                System.Data.DataTable dtInsuranceType = f.dblkcbxInsuranceType.DataSource as System.Data.DataTable;
                for (int i = 0; i < dtInsuranceType.Rows.Count; i++)
                {
                    if (dtInsuranceType.Rows[i]["Code"].ToString() == Global.pat.insuType)
                    {
                        f.dblkcbxInsuranceType.Text = dtInsuranceType.Rows[i]["Name"].ToString();
                        f.insuType = dtInsuranceType.Rows[i]["Code"].ToString();
                    }
                }
                #endregion

                #region 就医类型赋值
                System.Data.DataTable dtMedicalType = f.dblkcbxMedicalType.DataSource as System.Data.DataTable;
                for (int i = 0; i < dtMedicalType.Rows.Count; i++)
                {
                    if (dtMedicalType.Rows[i]["Code"].ToString() == "11")
                    {
                        f.dblkcbxMedicalType.Text = dtMedicalType.Rows[i]["Name"].ToString();
                        f.med_type = dtMedicalType.Rows[i]["Code"].ToString();
                    }
                }


                #endregion

                #region 结算方式赋值
                string psn_setlway_match = "01";
                System.Data.DataTable dtSettelmentWay = f.dblkcbxSettelmentWay.DataSource as System.Data.DataTable;
                for (int i = 0; i < dtSettelmentWay.Rows.Count; i++)
                {
                    if (dtSettelmentWay.Rows[i]["Code"].ToString() == psn_setlway_match)
                    {
                        f.dblkcbxSettelmentWay.Text = dtSettelmentWay.Rows[i]["Name"].ToString();
                        f.psn_setlway = dtSettelmentWay.Rows[i]["Code"].ToString();
                    }
                }
                #endregion
                for (int i = 0; i < jaDiseinfo.Count; i++)
                {
                    string diagType = JsonHelper.getDestValue((JObject)jaDiseinfo[i], "diag_type");
                    switch (diagType)
                    {
                        case "1":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "西医主要诊断";
                            break;
                        case "2":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "西医其他诊断";
                            break;
                        case "3":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "中医主病诊断";
                            break;
                        case "4":
                            jaDiseinfo[i]["diag_type_name"] = new JObject();
                            jaDiseinfo[i]["diag_type_name"] = "中医主证诊断";
                            break;
                    }
                }

                f.DtDiagnose = jaDiseinfo.ToObject(typeof(System.Data.DataTable)) as System.Data.DataTable;
                #endregion
                if (f.ShowDialog() == DialogResult.OK)
                {
                    string dscg_maindiag_code = f.diseCodg;
                    string dscg_maindiag_name = f.diseName;
                    // This fallback has no med_type condition, unlike showOutPatRegisterForm.
                    if (string.IsNullOrEmpty(f.diseCodg))
                    {
                        dscg_maindiag_code = JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.dscg_maindiag_code");
                    }
                    if (string.IsNullOrEmpty(f.diseName))
                    {
                        dscg_maindiag_name = JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.dscg_maindiag_name");
                    }
                    #region 生成返回参数
                    //登记信息发药时产生 acct_used_flag 是否使用个人账户支付
                    JObject data = new JObject();
                    string settlementDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    data.Add("psn_no", Global.pat.psn_no);
                    data.Add("insutype", f.insuType);
                    data.Add("begntime", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.begntime"));
                    data.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                    data.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                    data.Add("ipt_otp_no", Global.pat.adm_Dr);
                    data.Add("atddr_no", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.atddr_no"));
                    data.Add("dr_name", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.chfpdr_name"));
                    data.Add("dept_code", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.adm_dept_codg"));
                    data.Add("dept_name", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.adm_dept_name"));
                    data.Add("exp_content", "");
                    data.Add("caty", "A10");
                    joRegInfo.Add("data", data);

                    //登记信息
                    JObject mdtrtInfo = new JObject();

                    for (int i = 0; i < jaDiseinfo.Count; i++)
                    {
                        jaDiseinfo[i]["vali_flag"] = new JObject();
                        jaDiseinfo[i]["vali_flag"] = "1";
                        jaDiseinfo[i]["diag_dept"] = "眼科";
                    }


                    mdtrtInfo.Add("mdtrt_id", Global.pat.mdtrtID);
                    mdtrtInfo.Add("psn_no", Global.pat.psn_no);
                    Global.pat.medType = f.med_type;
                    mdtrtInfo.Add("med_type", f.med_type);
                    mdtrtInfo.Add("begntime", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.begntime"));
                    mdtrtInfo.Add("main_cond_dscr", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.main_cond_dscr"));
                    mdtrtInfo.Add("dise_codg", dscg_maindiag_code);
                    mdtrtInfo.Add("dise_name", dscg_maindiag_name);
                    mdtrtInfo.Add("birctrl_type", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.birctrl_type"));
                    mdtrtInfo.Add("birctrl_matn_date", "");
                    mdtrtInfo.Add("matn_type", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.matn_type"));
                    mdtrtInfo.Add("geso_val", JsonHelper.getDestValue(joDiaRtn, "mdtrtinfo.geso_val"));
                    mdtrtInfo.Add("exp_content", "");

                    //settlement
                    JObject settlement = new JObject();
                    // Settlement fields match showOutPatRegisterForm except that
                    // minpacunt_drug_trac_cnt and mcs_trac_cnt are not included.
                    settlement.Add("psn_no", Global.pat.psn_no);
                    settlement.Add("mdtrt_cert_type", Global.pat.mdtrtcertType);
                    settlement.Add("mdtrt_cert_no", Global.pat.mdtrtcertNO);
                    settlement.Add("med_type", Global.pat.medType);
                    settlement.Add("medfee_sumamt", "");
                    settlement.Add("psn_setlway", f.psn_setlway);
                    settlement.Add("mdtrt_id", Global.pat.mdtrtID);

                    settlement.Add("chrg_bchno", Global.pat.adm_Dr.ToString());
                    settlement.Add("acct_used_flag", f.personAccountUsedFlag);
                    settlement.Add("insutype", f.insuType);
                    settlement.Add("pub_hosp_rfom_flag", "");
                    settlement.Add("exp_content", "");
                    //送数算参数
                    joRegInfo.Add("mdtrtinfo", mdtrtInfo);
                    joRegInfo.Add("diseinfo", jaDiseinfo);
                    joRegInfo.Add("settlement", settlement);

                    regInfo = joRegInfo.ToString();
                    return 0;
                    #endregion
                }
                else
                {
                    regInfo = "收费员取消操作！";
                    return -1;
                }

            }//总try
            catch (Exception ex)
            {
                regInfo = "登记界面显示异常：" + ex.Message;
                return -1;
            }
        }
        /// <summary>
        /// 医保费用上传
        /// </summary>
        /// <param name="funNO"></param>
        /// <param name="singleCount"></param>
        /// <returns></returns>
        public int uploadFee(string funNO, int singleCount, out string outParam)
        {
            // A three-step pipeline with a distinct code for each failure: -1 when fetching HIS
            // fees fails, -2 when code conversion fails, and -3 when the upload fails. outParam
            // holds the failing step's message, or 成功 on success.
            outParam = "";
            //1、获取HIS费用上传所需参数
            if (hIS.getHisFee(Global.pat, out outParam) != 0)
            {
                return -1;
            }
            //2、将his的项目、医嘱代码转换为医保项目编码
            JObject joFeeInfo = JObject.Parse(outParam);
            // Conversion writes its result into outParam and replaces the HIS fee JSON. Its data
            // array is what gets uploaded.
            if (mIS.convertHisFeeWithInsuCode(joFeeInfo, out outParam) != 0)
            {
                return -2;
            }
            // There is no try in this method, so a conversion result that is not JSON, or has no
            // data array, throws to the caller.
            JArray jaFeeDetail = JArray.Parse(JsonHelper.getDestValue(JObject.Parse(outParam), "data"));
            //3、调用医保接口上传费用
            if (uploadFeeToCenter(funNO, singleCount, jaFeeDetail, out outParam) != 0)
            {
                return -3;
            }
            else
            {
                outParam = "成功";
                return 0;
            }
        }

        /// <summary>
        /// 费用上传-primary
        /// </summary>
        /// <param name="funNO"></param>
        /// <param name="singleCount"></param>
        /// <param name="jaFeeDetail"></param>
        /// <param name="outParam"></param>
        /// <returns></returns>
        public int uploadFeeToCenter(string funNO, int singleCount, JArray jaFeeDetail, out string outParam)
        {
            // Uploads fee rows in batches. Every row gets chrg_bchno and med_type, rows with
            // validFlag "N" are left out, and a batch is sent when the row index reaches a
            // multiple of singleCount or the last row. For example, singleCount 3 and seven valid
            // rows give batches of 3, 3 and 1.
            outParam = "";
            //1、费用明细分批次上传
            try
            {
                string error;
                JArray jaTotal = new JArray();
                JArray jaSingle = new JArray();
                int j = 0;
                while (j < jaFeeDetail.Count)
                {
                    // Stamping comes before the Add because JArray.Add copies a token that already
                    // belongs to jaFeeDetail, so a field set after the Add would not reach the
                    // uploaded copy. The stamps also change the caller's array, including rows
                    // that are skipped.
                    jaFeeDetail[j]["chrg_bchno"] = Global.pat.adm_Dr.ToString();
                    jaFeeDetail[j]["med_type"] = Global.pat.medType;
                    // A row without validFlag makes ToString throw. The catch stops the upload
                    // with the uploadFee 异常 message.
                    if (((JObject)jaFeeDetail[j])["validFlag"].ToString() != "N")
                    {
                        jaTotal.Add(jaFeeDetail[j]);
                    }

                    // Batch boundaries count all rows, including skipped ones. With singleCount 2
                    // and rows [valid, N, valid], each batch holds one row. A boundary whose batch
                    // is empty sends nothing. A singleCount of 0 makes the modulo throw into the
                    // catch.
                    if (jaTotal.Count > 0 && ((j + 1) % singleCount == 0 || j + 1 == jaFeeDetail.Count))
                    {
                        JObject dataFeeBase = new JObject();
                        dataFeeBase.Add("feedetail", jaTotal);

                        // The batch is serialized under feedetail and wrapped by setCenterInpar
                        // for funNO. A center error stops the loop with the center's message.
                        JObject joCenterRtn = invoker.invokeCenterService(funNO, JsonHelper.setCenterInpar(funNO, dataFeeBase.ToString()));
                        if (JsonHelper.parseCenterRtnValue(joCenterRtn, out error) != 0)
                        {
                            outParam = error;
                            return -1;
                        }

                        #region sumReturnFeeDetail
                        // Accepted rows are first recorded with mIS.insertFee and then updated
                        // from output.result. A failure stops the loop, and the batches already
                        // sent stay uploaded and recorded.
                        if (mIS.insertFee(jaTotal, out error) != 0)
                        {
                            outParam += error;
                            return -1;
                        }
                        if (mIS.updateFee(JArray.Parse(JsonHelper.getDestValue(joCenterRtn, "output.result")), out error) != 0)
                        {
                            outParam += error;
                            return -1;
                        }

                        // Starting a new JArray, instead of clearing the old one, leaves the array
                        // passed to insertFee and updateFee untouched.
                        jaTotal = new JArray();
                        #endregion
                    }

                    j++;
                }
                return 0;
            }
            catch (Exception ex)
            {
                outParam = "uploadFee 异常：" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// 获取HisInfo，传到准备方法
        /// </summary>
        /// <param name="businessType"></param>
        /// <param name="joInparam"></param>
        /// <param name="pat"></param>
        public void GetRegPatInfo(string businessType, JObject joInparam, out Patients pat)
        {
            // Builds a new Patients from the caller's JSON according to businessType. Z2, Z2C and
            // Z6C fill identity fields, Z6 only sets Global.Set.hisDischargeTime, and M2, M2C, Z0
            // or unlisted types return an empty pat. The area check below reads Global.pat, not
            // the pat built here.
            pat = new Patients();
            try
            {
                switch (businessType)
                {
                    case "M2":
                        break;
                    case "M2C":
                        break;
                    case "Z0":
                        break;
                    case "Z2":
                        // int.Parse of params[0].admID throws on empty or non-numeric text. The
                        // catch logs it with the compressed input and rethrows.
                        pat.adm_Dr = int.Parse(JsonHelper.getDestValue(joInparam, "params[0].admID"));
                        // Z2 reads the layout showPatInfo produces (output.baseinfo,
                        // selectedInsuInfo, plus cardinfo), nested under params[0].patientInfo.
                        pat.psn_no = JsonHelper.getDestValue(joInparam, "params[0].patientInfo.output.baseinfo.psn_no");
                        pat.insuType = JsonHelper.getDestValue(joInparam, "params[0].patientInfo.selectedInsuInfo.insutype");
                        pat.insuplc_admdvs = JsonHelper.getDestValue(joInparam, "params[0].patientInfo.selectedInsuInfo.insuplc_admdvs");
                        pat.mdtrtcertType = JsonHelper.getDestValue(joInparam, "params[0].patientInfo.selectedInsuInfo.mdtrt_cert_type");
                        pat.mdtrtcertNO = JsonHelper.getDestValue(joInparam, "params[0].patientInfo.selectedInsuInfo.mdtrt_cert_no");
                        pat.name = JsonHelper.getDestValue(joInparam, "params[0].patientInfo.output.baseinfo.psn_name");
                        pat.psn_type = JsonHelper.getDestValue(joInparam, "params[0].patientInfo.selectedInsuInfo.psn_type");
                        pat.certType = JsonHelper.getDestValue(joInparam, "params[0].patientInfo.output.baseinfo.psn_cert_type");
                        pat.certNO = JsonHelper.getDestValue(joInparam, "params[0].patientInfo.output.baseinfo.certno");
                        pat.billID = JsonHelper.getDestValue(joInparam, "params[0].billID");
                        pat.card.SN = JsonHelper.getDestValue(joInparam, "params[0].patientInfo.cardinfo.card_sn");
                        break;
                    case "Z2C":
                        pat.adm_Dr = int.Parse(JsonHelper.getDestValue(joInparam, "params[0].admID"));
                        pat.psn_no = JsonHelper.getDestValue(joInparam, "params[0].psn_no");
                        pat.mdtrtID = JsonHelper.getDestValue(joInparam, "params[0].mdtrt_id");
                        pat.insuplc_admdvs = JsonHelper.getDestValue(joInparam, "insuAdmObj.insuplc_admdvs");
                        break;
                    case "Z6":
                        Global.Set.hisDischargeTime = Convert.ToDateTime(JsonHelper.getDestValue(joInparam, "insuAdmObj.disDateTime")).ToString("yyyy-MM-dd HH:mm:ss");
                        break;
                    case "Z6C":
                        pat.psn_no = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_no");
                        pat.mdtrtID = JsonHelper.getDestValue(joInparam, "insuAdmObj.mdtrt_id");
                        pat.insuplc_admdvs = JsonHelper.getDestValue(joInparam, "insuAdmObj.insuplc_admdvs");
                        break;
                }
                // Compares the first four characters of Global.pat.insuplc_admdvs and
                // Global.inf.areaCode. When they differ, areaCode becomes "419900" and stays that
                // way for every later step that reads it. For example, 6101xx against 6101yy keeps
                // areaCode, and 6201xx against 6101yy replaces it.
                if (Global.pat.insuplc_admdvs != "")
                {
                    // If either value is shorter than four characters, Substring throws.
                    if (Global.pat.insuplc_admdvs.Substring(0, 4) != Global.inf.areaCode.Substring(0, 4))
                    {
                        Global.inf.areaCode = "419900";
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and handed on to the caller, which reports them.
                Global.writeLog("GetRegPatInfo(" + businessType + ")", JsonHelper.Compress(joInparam), "PAT结构体设置异常：" + ex.Message);
                // A bare throw keeps the original stack trace after the log entry is written.
                throw;
            }

        }
        /// <summary>
        /// 获取HisInfo，传到准备方法
        /// </summary>
        /// <param name="businessType"></param>
        /// <param name="joInparam"></param>
        /// <param name="pat"></param>
        public void GetFeeHisInfo(string businessType, JObject joInparam, out Patients pat)
        {
            // Fills pat for fee steps: Z3 and Z3C set admission id, person number, visit id and
            // area. Z3 also sets name and billID and clears recordID. The area-mismatch rule below
            // is the same as in GetRegPatInfo but replaces areaCode with "369900".
            pat = new Patients();
            try
            {
                switch (businessType)
                {
                    case "M3":
                        break;
                    case "M3C":
                        break;
                    case "Z3":
                        // Here admID comes from insuAdmObj, not params[0]. An empty or non-numeric
                        // value throws and is logged and rethrown.
                        pat.adm_Dr = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.admID"));
                        pat.psn_no = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_no");
                        pat.mdtrtID = JsonHelper.getDestValue(joInparam, "insuAdmObj.mdtrt_id");
                        pat.insuplc_admdvs = JsonHelper.getDestValue(joInparam, "insuAdmObj.insuplc_admdvs");
                        pat.name = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_name");
                        pat.billID = JsonHelper.getDestValue(joInparam, "params[0].billID");
                        pat.recordID = "";
                        break;
                    case "Z3C":
                        pat.adm_Dr = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.admID"));
                        pat.psn_no = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_no");
                        pat.mdtrtID = JsonHelper.getDestValue(joInparam, "insuAdmObj.mdtrt_id");
                        pat.insuplc_admdvs = JsonHelper.getDestValue(joInparam, "insuAdmObj.insuplc_admdvs");
                        break;
                }
                if (Global.pat.insuplc_admdvs != "")
                {
                    // Compares Global.pat and Global.inf, not the new pat. An area shorter than
                    // four characters makes Substring throw into the logging catch.
                    if (Global.pat.insuplc_admdvs.Substring(0, 4) != Global.inf.areaCode.Substring(0, 4))
                    {
                        Global.inf.areaCode = "369900";
                    }
                }
            }
            catch (Exception ex)
            {
                Global.writeLog("GetFeeHisInfo(" + businessType + ")", JsonHelper.Compress(joInparam), "PAT结构体设置异常：" + ex.Message);
                throw;
            }
        }
        /// <summary>
        /// 获取HisInfo，传到准备方法
        /// </summary>
        /// <param name="businessType"></param>
        /// <param name="joInparam"></param>
        /// <param name="pat"></param>
        public void GetSettlementHisInfo(string businessType, JObject joInparam, out Patients pat)
        {
            // Fills pat and several Global.Set values for settlement steps. There is no try block,
            // so int.Parse or Convert.ToDateTime failures reach the caller without a log entry,
            // and this method never changes Global.inf.areaCode.
            pat = new Patients();
            //-----------settlement
            switch (businessType)
            {
                case "M4":
                    break;
                case "M4C":
                    break;
                case "M5":
                    pat.adm_Dr = int.Parse(JsonHelper.getDestValue(joInparam, "params[0].admID"));

                    pat.recordID = JsonHelper.getDestValue(joInparam, "params[0].recordID");
                    pat.billID = JsonHelper.getDestValue(joInparam, "params[0].billID");

                    Global.Set.minpacunt_drug_trac_cnt = JsonHelper.getDestValue(joInparam, "insuAdmObj.minpacunt_drug_trac_cnt");
                    Global.Set.mcs_trac_cnt = JsonHelper.getDestValue(joInparam, "insuAdmObj.mcs_trac_cnt");
                    // M5 clears Global.pat.insuplc_admdvs instead of filling pat's area.
                    // JSCheckInfo then refills it from the card string for a social security card.
                    Global.pat.insuplc_admdvs = "";

                    //住院天数
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.inDays")))
                    {
                        // An empty inDays or inTimes means 0, and any other value must parse as an
                        // int or the method throws.
                        Global.Set.hospitalizationsDays = 0;
                    }
                    else
                    {
                        Global.Set.hospitalizationsDays = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.inDays"));
                    }

                    //住院次数
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.inTimes")))
                    {
                        Global.Set.hospitalizationsTimes = 0;
                    }
                    else
                    {
                        Global.Set.hospitalizationsTimes = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.inTimes"));
                    }

                    //入院时间
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.admDateTime")))
                    {
                        Global.Set.hisAdmTime = "";
                    }
                    else
                    {
                        // Present dates are parsed with Convert.ToDateTime under the current
                        // culture and stored in 24-hour yyyy-MM-dd HH:mm:ss form, while empty
                        // dates are stored as "".
                        Global.Set.hisAdmTime = Convert.ToDateTime(JsonHelper.getDestValue(joInparam, "insuAdmObj.admDateTime")).ToString("yyyy-MM-dd HH:mm:ss");
                    }

                    //出院时间
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.disDateTime")))
                    {
                        Global.Set.hisDischargeTime = "";
                    }
                    else
                    {
                        Global.Set.hisDischargeTime = Convert.ToDateTime(JsonHelper.getDestValue(joInparam, "insuAdmObj.disDateTime")).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    Global.writeLog(Global.Set.hospitalizationsDays.ToString());
                    Global.writeLog(Global.Set.hospitalizationsTimes.ToString());
                    Global.writeLog(Global.Set.hisAdmTime);
                    Global.writeLog(Global.Set.hisDischargeTime);
                    break;
                case "M5C":
                    pat.psn_no = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_no");
                    pat.mdtrtID = JsonHelper.getDestValue(joInparam, "insuAdmObj.mdtrt_id");
                    // M5C and Z4C take the settlement id from insuAdmObj.setl_id, along with the
                    // person, visit and area fields needed to refer to an existing settlement.
                    pat.settlID = JsonHelper.getDestValue(joInparam, "insuAdmObj.setl_id");
                    pat.insuplc_admdvs = JsonHelper.getDestValue(joInparam, "insuAdmObj.insuplc_admdvs");

                    pat.adm_Dr = int.Parse(JsonHelper.getDestValue(joInparam, "params[0].admID"));

                    pat.recordID = JsonHelper.getDestValue(joInparam, "params[0].recordID");
                    pat.billID = JsonHelper.getDestValue(joInparam, "params[0].billID");
                    break;
                case "Z4":
                    pat.adm_Dr = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.admID"));
                    pat.psn_no = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_no");
                    pat.mdtrtID = JsonHelper.getDestValue(joInparam, "insuAdmObj.mdtrt_id");
                    pat.insuplc_admdvs = JsonHelper.getDestValue(joInparam, "insuAdmObj.insuplc_admdvs");
                    pat.name = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_name");
                    pat.billID = JsonHelper.getDestValue(joInparam, "params[0].billID");
                    //住院天数
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.inDays")))
                    {
                        Global.Set.hospitalizationsDays = 0;
                    }
                    else
                    {
                        Global.Set.hospitalizationsDays = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.inDays"));
                    }

                    //住院次数
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.inTimes")))
                    {
                        Global.Set.hospitalizationsTimes = 0;
                    }
                    else
                    {
                        Global.Set.hospitalizationsTimes = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.inTimes"));
                    }

                    //入院时间
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.admDateTime")))
                    {
                        Global.Set.hisAdmTime = "";
                    }
                    else
                    {
                        Global.Set.hisAdmTime = Convert.ToDateTime(JsonHelper.getDestValue(joInparam, "insuAdmObj.admDateTime")).ToString("yyyy-MM-dd HH:mm:ss");
                    }

                    //出院时间
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.disDateTime")))
                    {
                        Global.Set.hisDischargeTime = "";
                    }
                    else
                    {
                        Global.Set.hisDischargeTime = Convert.ToDateTime(JsonHelper.getDestValue(joInparam, "insuAdmObj.disDateTime")).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    Global.writeLog(Global.Set.hospitalizationsDays.ToString());
                    Global.writeLog(Global.Set.hospitalizationsTimes.ToString());
                    Global.writeLog(Global.Set.hisAdmTime);
                    Global.writeLog(Global.Set.hisDischargeTime);
                    break;
                case "Z4C":
                    pat.psn_no = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_no");
                    pat.mdtrtID = JsonHelper.getDestValue(joInparam, "insuAdmObj.mdtrt_id");
                    pat.settlID = JsonHelper.getDestValue(joInparam, "insuAdmObj.setl_id");
                    pat.insuplc_admdvs = JsonHelper.getDestValue(joInparam, "insuAdmObj.insuplc_admdvs");

                    pat.adm_Dr = int.Parse(JsonHelper.getDestValue(joInparam, "params[0].admID"));

                    pat.recordID = JsonHelper.getDestValue(joInparam, "params[0].recordID");
                    pat.billID = JsonHelper.getDestValue(joInparam, "params[0].billID");
                    break;
                case "Z5":
                    pat.adm_Dr = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.admID"));
                    pat.psn_no = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_no");
                    pat.mdtrtID = JsonHelper.getDestValue(joInparam, "insuAdmObj.mdtrt_id");
                    pat.insuplc_admdvs = JsonHelper.getDestValue(joInparam, "insuAdmObj.insuplc_admdvs");
                    pat.name = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_name");
                    pat.billID = JsonHelper.getDestValue(joInparam, "params[0].billID");
                    // Z5 sets hisDischargeTime here only when a date is present. The block below
                    // sets it again, and clears it when the date is empty.
                    if (!string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.disDateTime")))
                        Global.Set.hisDischargeTime = Convert.ToDateTime(JsonHelper.getDestValue(joInparam, "insuAdmObj.disDateTime")).ToString("yyyy-MM-dd HH:mm:ss");
                    // Z5 also stores the two trace counts that the settlement bodies of
                    // showDischargeRegisterForm and showOutPatRegisterForm send.
                    Global.Set.minpacunt_drug_trac_cnt = JsonHelper.getDestValue(joInparam, "insuAdmObj.minpacunt_drug_trac_cnt");
                    Global.Set.mcs_trac_cnt = JsonHelper.getDestValue(joInparam, "insuAdmObj.mcs_trac_cnt");
                    //住院天数
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.inDays")))
                    {
                        Global.Set.hospitalizationsDays = 0;
                    }
                    else
                    {
                        Global.Set.hospitalizationsDays = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.inDays"));
                    }

                    //住院次数
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.inTimes")))
                    {
                        Global.Set.hospitalizationsTimes = 0;
                    }
                    else
                    {
                        Global.Set.hospitalizationsTimes = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.inTimes"));
                    }

                    //入院时间
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.admDateTime")))
                    {
                        Global.Set.hisAdmTime = "";
                    }
                    else
                    {
                        Global.Set.hisAdmTime = Convert.ToDateTime(JsonHelper.getDestValue(joInparam, "insuAdmObj.admDateTime")).ToString("yyyy-MM-dd HH:mm:ss");
                    }

                    //出院时间
                    if (string.IsNullOrEmpty(JsonHelper.getDestValue(joInparam, "insuAdmObj.disDateTime")))
                    {
                        Global.Set.hisDischargeTime = "";
                    }
                    else
                    {
                        Global.Set.hisDischargeTime = Convert.ToDateTime(JsonHelper.getDestValue(joInparam, "insuAdmObj.disDateTime")).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    Global.writeLog(Global.Set.hospitalizationsDays.ToString());
                    Global.writeLog(Global.Set.hospitalizationsTimes.ToString());
                    Global.writeLog(Global.Set.hisAdmTime);
                    Global.writeLog(Global.Set.hisDischargeTime);
                    break;
                case "Z5C":
                    pat.adm_Dr = int.Parse(JsonHelper.getDestValue(joInparam, "insuAdmObj.admID"));
                    pat.psn_no = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_no");
                    pat.mdtrtID = JsonHelper.getDestValue(joInparam, "insuAdmObj.mdtrt_id");
                    pat.insuplc_admdvs = JsonHelper.getDestValue(joInparam, "insuAdmObj.insuplc_admdvs");
                    pat.name = JsonHelper.getDestValue(joInparam, "insuAdmObj.psn_name");
                    pat.billID = JsonHelper.getDestValue(joInparam, "params[0].billID");
                    pat.settlID = JsonHelper.getDestValue(joInparam, "insuAdmObj.setl_id");
                    // Z5C copies the settlement id into SettID_HISJSB as well, so both fields of
                    // the new pat hold the same value.
                    pat.SettID_HISJSB = pat.settlID;
                    break;
            }
        }
        /// <summary>
        /// 下载并处理压缩文件，入参方法名
        /// </summary>
        /// <param name="funNO"></param>
        /// <param name="inParam"></param>
        /// <returns></returns>
        public JObject DownloadDirectory(string funNO, string inParam)
        {
            // Asks cBus.DownDirecotry to download, saves the file with cBus.SaveFile, extracts it
            // into a Download folder and returns the SaveFile result with filePath pointing at the
            // extracted file. Each failure returns setExceptionJson with code -100, and the
            // finally block logs every outcome with the final rtn.
            string error = "";
            string outparam = "";
            JObject rtn = new JObject();
            try
            {
                JObject joRtn = cBus.DownDirecotry(funNO, inParam);//请求下载
                if (JsonHelper.parseCenterRtnValue(joRtn, out error) != 0)
                {
                    rtn = JsonHelper.setExceptionJson(-100, "下载异常", error);
                    return rtn;
                }
                string filename = JsonHelper.getDestValue(joRtn, "output.filename");
                JObject joSaveFile = cBus.SaveFile(joRtn);//保存文件
                if (JsonHelper.parseIrisRtnValue(joSaveFile, out error) != 0)
                {
                    rtn = JsonHelper.setExceptionJson(-100, "保存文件异常", error);
                    return rtn;
                }
                string filePath = joSaveFile["filePath"].ToString();
                // The folder follows Environment.CurrentDirectory, the process working directory,
                // not Global.curEvt.path where the ini file is read.
                string path = Environment.CurrentDirectory + @"\Download";
                // The extracted path is the download name minus its last four characters. For
                // example, "abc.zip" gives Download\abc. A name shorter than four characters
                // throws into the catch.
                string txtPath = path + @"\" + filename.Substring(0, filename.Length - 4);
                if (tools.ExtractFile(filePath, path, out error) != 0)
                {
                    rtn = JsonHelper.setExceptionJson(-100, "提取文件", error);
                    return rtn;
                }
                rtn = (JObject)joSaveFile.DeepClone();
                rtn["filePath"] = txtPath;
                return rtn;
            }//总try
            catch (Exception)
            {
                // The exception object is not captured. The message carries error, which holds the
                // last helper message, or "" when the throw came before any helper set it.
                rtn = JsonHelper.setExceptionJson(-100, "下载中心目录", error);
                return rtn;
            }
            finally
            {
                Global.writeLog("HisMainBusiness.DownloadDirectory", inParam, rtn.ToString());
            }
        }

        /// <summary>
        /// Sends inParam unchanged to center function 1901 and returns the raw response text,
        /// without calling parseCenterRtnValue.
        /// </summary>
        public string downDictionary(string inParam)
        {
            JObject rtn = invoker.invokeCenterService("1901", inParam);

            return rtn.ToString();
        }
        /// <summary>
        /// 显示结算数据
        /// </summary>
        /// <param name="joSettlement"></param>
        /// <param name="outParam"></param>
        /// <returns></returns>
        public int showSettlementForm(JObject joSettlement, out string outParam)
        {
            // Shows the settlement in SettlementInfo. OK returns 0 with outParam empty, and any
            // other result returns -1 with 收款员取消. A form exception returns -1 with its message.
            outParam = "";
            //1、展示结算前信息
            try
            {
                SettlementInfo f = new SettlementInfo(joSettlement);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    return 0;
                }
                else
                {
                    outParam = "收款员取消";
                    return -1;
                }
            }//总try
            catch (Exception ex)
            {
                outParam = "showSettlementForm 异常：" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Outpatient pre-settlement. It sends joSettlement as data to 2206_B, passes setlinfo to
        /// HIS, converts the response with mIS, checks the reconciliation and then asks the cashier
        /// to confirm. It returns -1 at the first failure, and HIS calls that already succeeded are
        /// not reversed here.
        /// </summary>
        public int preSettlement_OutPat(JObject joSettlement, out string outParam)
        {
            outParam = "";
            JObject inParam = new JObject();
            inParam.Add("data", joSettlement);
            //2、调用预结算接口2206
            JObject joCenterRtn = invoker.invokeCenterService("2206_B", JsonHelper.setCenterInpar("2206_B", inParam));
            // parseCenterRtnValue writes its error text into outParam, which setExceptionJson then
            // wraps under the label 出院预结算.
            if (JsonHelper.parseCenterRtnValue(joCenterRtn, out outParam) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "出院预结算", outParam).ToString();
                return -1;
            }
            JObject joSetlinfo = JObject.Parse(JsonHelper.getDestValue(joCenterRtn, "output.setlinfo"));
            //3.5预结算--his前置处理接口
            if (hIS.preSettlement(joSettlement, joSetlinfo, out outParam) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "返回结算信息给HIS", outParam).ToString();
                return -1;
            }
            //整理数据，生成his格式数据
            //调用接口转换返回的费用明细信息为his格式
            if (mIS.convertSettlementWithInsuCode(joCenterRtn, out outParam) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "结算信息转换", outParam).ToString();
                return -1;
            }
            JObject sumInsuRtnSettlInfo = new JObject();
            string error = "";

            // The reconciliation check reparses setlinfo from the center response. Its failure
            // message is returned as plain text, not wrapped in setExceptionJson.
            if (hIS.sumInsuRtnSettlInfo(JObject.Parse(JsonHelper.getDestValue(joCenterRtn, "output.setlinfo")), out sumInsuRtnSettlInfo, out error) != 0)
            {
                outParam = "勾稽关系不符合标准，请联系管理员！" + error;
                return -1;
            }
            //3、展示预结算界面
            JObject forRtn = JObject.Parse(outParam);
            // forRtn comes from the convertSettlementWithInsuCode output still held in outParam,
            // because sumInsuRtnSettlInfo reports through error and sumInsuRtnSettlInfo instead.
            if (showSettlementForm(forRtn, out outParam) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "结算信息展示", outParam).ToString();
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 医保预结算
        /// </summary>
        /// <param name="funNO"></param>
        /// <param name="joSettlement"></param>
        /// <param name="outParam"></param>
        /// <returns></returns>
        public int preSettlement(string funNO, out JObject joSettlement, out string outParam)
        {
            // Discharge pre-settlement. It checks that fees exist, reloads the registration into
            // Global.pat and shows the discharge form. It then calls 2402 to register the
            // discharge and funNO to pre-settle, writes setlinfo back to HIS for "2303", and
            // converts and shows the result. On success joSettlement copies the form output with
            // DischargeRegister and Settlement.
            joSettlement = new JObject();
            outParam = "";
            //1、准备预结算数据
            //1.1获取his费用总额信息mIS.getSumFee
            string sumFeeRtn = "";
            if (mIS.getSumFee(out sumFeeRtn) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "获取医保费用各项汇总金额", sumFeeRtn).ToString();
                return -1;
            }
            JObject joSumFee = JObject.Parse(sumFeeRtn);
            // Sumamt of exactly "0" or "" is taken to mean fees were not uploaded. A value such as
            // "0.00" passes this check.
            if (JsonHelper.getDestValue(joSumFee, "data.Sumamt") == "0" || JsonHelper.getDestValue(joSumFee, "data.Sumamt") == "")
            {
                outParam = "请先右击选择【医保费用上传】！";
                return -1;
            }


            // queryRegisterInfo receives ConfirmType 3 for funNO "2206" and 1 for any other
            // function.
            int ConfirmType = 1;
            if (funNO == "2206") ConfirmType = 3;
            //1.2获取医保账套录入患者信息mIS.queryRegisterInfo
            if (mIS.queryRegisterInfo(ConfirmType, out outParam) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "查询患者云平台登记信息", outParam).ToString();
                return -1;
            }

            //获取出入院诊断
            JObject joInfo = JObject.Parse(outParam);
            Global.pat.medType = JsonHelper.getDestValue(joInfo, "data.MedicalType");
            Global.pat.insuType = JsonHelper.getDestValue(joInfo, "data.InsuType");
            // The certificate type and number from card reading are kept when both are set. If
            // either is empty, both come from the registration record. certType and certNO are
            // always overwritten from those same record fields.
            if (Global.pat.mdtrtcertType == "" || Global.pat.mdtrtcertNO == "")
            {
                Global.pat.mdtrtcertType = JsonHelper.getDestValue(joInfo, "data.CertificateType");
                Global.pat.mdtrtcertNO = JsonHelper.getDestValue(joInfo, "data.CertificateNO");
            }
            Global.pat.certType = JsonHelper.getDestValue(joInfo, "data.CertificateType");
            Global.pat.certNO = JsonHelper.getDestValue(joInfo, "data.CertificateNO");
            Global.pat.insuplc_admdvs = JsonHelper.getDestValue(joInfo, "data.InsuranceAreaCode");
            Global.pat.psn_type = Global.pat.insuType;

            // Only RYorCY "2" with medType "26" loads DiseasecCode and DiseasecName.
            // showDischargeRegisterForm then presets and forces the disease from them.
            if (Global.pat.RYorCY == "2" && Global.pat.medType == "26")
            {
                Global.pat.DiseasecCode = JsonHelper.getDestValue(joInfo, "data.DiseasecCode");
                Global.pat.DiseasecName = JsonHelper.getDestValue(joInfo, "data.DiseasecName");
            }

            string diaRtn;
            //1.3获取诊断-（临时解决方案）挂号是出诊断
            if (hIS.getPatDiagnoses(Global.pat, out diaRtn) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "getPatDiagnoses", diaRtn).ToString();
                return -1;
            }
            JObject joDiaRtn = JObject.Parse(diaRtn);

            //2、展示预结算界面
            if (showDischargeRegisterForm(funNO, joSumFee, joDiaRtn, out outParam) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "展示出院预结算界面", outParam).ToString();
                return -1;
            }
            JObject rtnFore = JObject.Parse(outParam);
            JObject joSettlement_before = JObject.Parse(JsonHelper.getDestValue(rtnFore, "Settlement"));
            JObject joDischargeRegister = JObject.Parse(JsonHelper.getDestValue(rtnFore, "DischargeRegister"));

            //3、出院登记
            //3.1调用登记接口2402
            JObject joRtn_2402 = invoker.invokeCenterService("2402", JsonHelper.setCenterInpar("2402", joDischargeRegister));
            string error;
            // Discharge registration 2402 has already been sent at this point. If the
            // pre-settlement call then fails, the method returns -1 with the registration left in
            // place.
            if (JsonHelper.parseCenterRtnValue(joRtn_2402, out error) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "预结算失败：出院登记失败", error).ToString();
                return -1;
            }
            //3.2调用预结算接口
            JObject inParam = new JObject();
            inParam.Add("data", joSettlement_before);
            // funNO is both the center function invoked and the key passed to setCenterInpar. The
            // settlement body comes from showDischargeRegisterForm's Settlement section.
            JObject joCenterRtn = invoker.invokeCenterService(funNO, JsonHelper.setCenterInpar(funNO, inParam));
            if (JsonHelper.parseCenterRtnValue(joCenterRtn, out outParam) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "出院预结算", outParam).ToString();
                return -1;
            }
            // Only "2303" writes setlinfo back to HIS before conversion. It passes admID, recordID
            // and billID from Global.pat as GetSettlementHisInfo stored them.
            if (funNO == "2303")
            {
                JObject joSetlinfo = JObject.Parse(JsonHelper.getDestValue(joCenterRtn, "output.setlinfo"));
                JObject joParam = new JObject();
                joParam.Add("admID", Global.pat.adm_Dr);
                joParam.Add("recordID", Global.pat.recordID);
                joParam.Add("billID", Global.pat.billID);
                //3.5预结算--his前置处理接口
                if (hIS.preSettlementInfo(joParam, joSetlinfo, out outParam) != 0)
                {
                    outParam = JsonHelper.setExceptionJson(-1, "出院预结算", outParam).ToString();
                    return -1;
                }
            }
            //整理数据，生成his格式数据
            //调用接口转换返回的费用明细信息为his格式
            if (mIS.convertSettlementWithInsuCode(joCenterRtn, out outParam) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "结算信息转换", outParam).ToString();
                return -1;
            }
            JObject forRtn = JObject.Parse(outParam);
            if (showSettlementForm(forRtn, out outParam) != 0)
            {
                outParam = JsonHelper.setExceptionJson(-1, "结算信息展示", outParam).ToString();
                return -1;
            }
            // joSettlement receives a deep copy of the form output, with the DischargeRegister and
            // Settlement sections, not the center's response.
            joSettlement = (JObject)rtnFore.DeepClone();
            return 0;
        }

        /// <summary>
        /// 组装预结算、结算服务正确返回
        /// </summary>
        /// <param name="joCenterRtn"></param>
        /// <param name="joHisServieRtn"></param>
        /// <param name="outParam"></param>
        /// <returns></returns>
        public int returnToFrontEndAfterSettlement(JObject joCenterRtn, JObject joHisServieRtn, out string outParam)
        {
            // Deep-copies the center response and adds hisInsuInfo, which is the HIS result object
            // plus the center's setl_id. For example, setl_id "S1" and a HIS result {a:1} give
            // hisInsuInfo {a:1, setl_id:"S1"}. A HIS result that already has setl_id makes Add
            // throw, and the method returns -1.
            outParam = "";
            try
            {
                JObject joResult = JObject.Parse(JsonHelper.getDestValue(joHisServieRtn, "result"));
                joResult.Add("setl_id", JsonHelper.getDestValue(joCenterRtn, "output.setlinfo.setl_id"));
                JObject jo = (JObject)joCenterRtn.DeepClone();
                jo.Add("hisInsuInfo", joResult);
                outParam = jo.ToString();
            }
            catch (Exception e)
            {
                outParam = "returnToFrontEndAfterSettlement：" + e.Message;
                return -1;
            }
            return 0;

        }

        /// <summary>
        /// Logs the raw patInfo, then splits the showPatInfo JSON into base info, selected
        /// insurance and selected identity objects and passes them to mIS.insertPatCurInsuInfo.
        /// Each part must be JSON object text. showPatInfo's empty selectedIdInfo {} still parses.
        /// </summary>
        public int insertPatCurInsuInfo(string patInfo,out string outparam)
        {
            Global.writeLog(" "+patInfo);
            outparam = "";
            try
            {
                JObject jo = JObject.Parse(patInfo);
                JObject patient = JObject.Parse(JsonHelper.getDestValue(jo, "output.baseinfo"));
                JObject psn_insu_info = JObject.Parse(JsonHelper.getDestValue(jo, "selectedInsuInfo"));
                JObject id = JObject.Parse(JsonHelper.getDestValue(jo, "selectedIdInfo"));
                // On failure, outParam keeps the message set by mIS.insertPatCurInsuInfo, and the
                // method adds no prefix of its own.
                if (mIS.insertPatCurInsuInfo(patient, psn_insu_info, id, out outparam) != 0)
                {
                    return -1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                outparam = "插入患者该次就诊参保信息失败：" + ex.Message;
                return -1;
            }
        }
    }
}
