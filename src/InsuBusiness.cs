/*
 * Takes a JSON string from the host and returns a JSON string for patient lookup, registration,
 * fee upload, settlement and their reversals, and also handles maintenance forms, downloads and
 * direct center calls. Most public methods run parseInparam to fill the shared JSON fields and
 * businessType, then init to prepare the environment and sign in, and then switch on businessType.
 * hBus drives HIS-side forms and card reading, cBus runs center cancellations, mIS keeps the cloud
 * platform records and hIS passes results back to HIS. Helpers return 0 on success and hand back
 * their payload or error text through out errMsg. Steps share Variables.Global, so calls must run
 * one at a time.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DordaVik.Common;
using DordaVik.Forms;
using DordaVik.Helper;
using DordaVik.Variables;

namespace DordaVik
{
    /// <summary>
    /// 中心业务
    /// </summary>
    public class InsuBusiness : IInsuBusiness
    {

        /// <summary>
        /// Used to fetch HIS fees and analysis input, and to pass registration, settlement and
        /// cancellation results back to HIS. Its methods follow the same convention: 0 on success,
        /// with the payload as JSON text in errMsg.
        /// </summary>
        Business.HisIrisServices hIS = new Business.HisIrisServices();
        /// <summary>
        /// Keeps the cloud platform side of each transaction: sign-in state, registration, fee and
        /// settlement records, and SQL-text queries against BS_MedInsuSettlement. It is always
        /// called after the center call it records, so a failure here leaves the center already
        /// changed.
        /// </summary>
        Business.MIIrisServices mIS = new Business.MIIrisServices();
        /// <summary>
        /// invokeCenterService takes a service code and a JObject built by
        /// JsonHelper.setCenterInpar and returns the raw center response. Every caller then checks
        /// that response with JsonHelper.parseCenterRtnValue before reading any output path.
        /// </summary>
        InvokeHelper invoker = new InvokeHelper();
        CardReader_SX CardRead = new CardReader_SX();

        /// <summary>
        /// Runs center sign-in and the center cancellation calls. Each one takes the service code
        /// as a string, such as "2404" or "2305", and reports failure text through errMsg.
        /// </summary>
        Business.CenterBusiness cBus = new Business.CenterBusiness();

        /// <summary>
        /// Drives the HIS-side steps: environment setup, card reading, patient and registration
        /// forms, pre-settlement, fee upload and the payload returned to the front end after
        /// settlement.
        /// </summary>
        Business.HisMainBusiness hBus = new Business.HisMainBusiness();
        Variables.Patients patient;
        Variables.Fees fee;
        Variables.Settlements settlement;

        /// <summary>
        /// The parsed request, set by parseInparam on each call. These fields are shared by every
        /// method on this instance, so they hold the last parsed request until the next parse
        /// replaces them.
        /// </summary>
        JObject joInParam;
        JArray jaSession;
        JArray jaParams;

        /// <summary>
        /// joParam is the first element of the request's params array. Cases pass it on to HIS and
        /// center calls, for example hIS.cancleSettlementInfo and PlatformDirectConnect's center
        /// call.
        /// </summary>
        JObject joParam;
        JObject joInterface;
        /// <summary>
        /// parseInparam assigns this only when the request carries a non-empty insuAdmObj. When a
        /// request has none, the object from an earlier request remains; M6C and M6CallBack read or
        /// replace it.
        /// </summary>
        JObject joInsuAdmObj;

        /// <summary>
        /// Set by parseInparam and read by Init to decide whether a center sign-in is needed.
        /// GetPatientInfo declares its own local of the same name and does not call parseInparam,
        /// so Init then sees whatever value an earlier call left here.
        /// </summary>
        string businessType;

        public InsuBusiness()
        {
            // The assembly folder, MAC and IP are captured once per instance and stored in the
            // global current-event object, where later code reads them.
            Variables.Global.curEvt.path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            ComputerInfo computerInfo = new ComputerInfo();
            Variables.Global.curEvt.mac = computerInfo.GetMAC();
            Variables.Global.curEvt.ip = computerInfo.GetIP();
            // Clears the insured-area code. M5C, Z5C and PlatformDirectConnect for 4101A fill it
            // before their center calls.
            Variables.Global.pat.insuplc_admdvs = "";
        }

        /// <summary>
        /// Doubles each single quote so that the value can sit inside a '...' literal in the SQL
        /// text built in Settlement. For example, O'Neil becomes O''Neil. A null value becomes an
        /// empty string.
        /// </summary>
        private static string escapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Parses the request into the shared fields and sets businessType. It returns 0 on success
        /// and -1 with errMsg on any parse failure. Public methods call it before init because Init
        /// reads businessType.
        /// </summary>
        private int parseInparam(string inParam, out string errMsg)
        {
            errMsg = "";
            try
            {

                // The expected request is an object with a session array, a params array, an
                // interfaceinfo object and a businessType string, and an insuAdmObj may also be
                // present. getDestValue returns each part as text, which is then parsed again into
                // a typed object.
                joInParam = JObject.Parse(inParam);


                jaSession = JArray.Parse(JsonHelper.getDestValue(joInParam, "session"));
                // The session array is copied to the global event so that code outside this call,
                // such as the Print case reading session[0], can reach it.
                Global.curEvt.jaSession = jaSession;
                jaParams = JArray.Parse(JsonHelper.getDestValue(joInParam, "params"));

                // Only the first params element is used. An empty params array makes the index
                // throw, and the catch reports it as a parse failure.
                joParam = JObject.FromObject(jaParams[0]);

                // An absent insuAdmObj comes back as an empty string and is skipped, so
                // joInsuAdmObj is not cleared in that case.
                if (JsonHelper.getDestValue(joInParam, "insuAdmObj") != "")
                    joInsuAdmObj = JObject.Parse(JsonHelper.getDestValue(joInParam, "insuAdmObj"));

                joInterface = JObject.Parse(JsonHelper.getDestValue(joInParam, "interfaceinfo"));

                businessType = JsonHelper.getDestValue(joInParam, "businessType");

                // For the mobile-pay types the process working directory is switched to the
                // MobilePayWorkDir setting, or to the literal default path when that setting is
                // not set. This changes the directory for the whole process, and the change stays
                // after the call returns.
                if (businessType == "M6" || businessType == "M6C" || businessType == "M6Confirm")
                {
                    System.Environment.CurrentDirectory = CurrentEvent.setting("MobilePayWorkDir", @"D:\HttpServerAPI\bin\libs");
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Fields assigned before the failing step keep their new values. For example,
                // jaSession may already be replaced when parsing params fails.
                errMsg = "parseInparam 解析入参异常：" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Public initialisation that can be called by the host directly and is also run by init
        /// before each transaction. It sets up the HIS environment and then makes sure a center
        /// sign-in exists. The result is always JSON: a -100 or -1 exception object on failure, and
        /// an Iris return value with code 0 otherwise.
        /// </summary>
        public string Init(string InParam)
        {
            string errMsg;
            string outParam = "";
            JObject joOut = new JObject();
            try
            {
                // The environment is set up from the raw request before any sign-in check. On
                // failure the whole method ends with code -100.
                if (hBus.initEnvironment(InParam, out errMsg) != 0)
                {
                    return JsonHelper.setExceptionJson(-100, "initEnvironment 失败", errMsg).ToString();
                }
                // isSigned writes the stored sign number into curEvt.signno by reference. When it
                // reports a sign-in already on record, that number is reused and the center is not
                // contacted.
                if (!mIS.isSigned(ref Variables.Global.curEvt.signno))
                {
                    //基础数据维护和医保查询无需进行签到
                    if ((businessType != "BasicData") && (businessType != "MedInsuQuery"))
                    {
                        // joOut carries the center response. On failure its err_msg property
                        // becomes the message of the returned error.
                        if (cBus.signIn(out joOut) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "签到异常", (string)joOut["err_msg"]).ToString();
                            return outParam;
                        }

                        // The sign number is read from output.signinoutb.sign_no in the center
                        // response and kept globally for later center calls.
                        Variables.Global.curEvt.signno = JsonHelper.getDestValue(joOut, "output.signinoutb.sign_no");

                        //基础信息也影响签到，必须插入签到表
                        if (mIS.saveSignRecord(Variables.Global.curEvt.signno, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setIrisReturnValue(0, "中心签到成功但插入签到表失败:" + errMsg, null).ToString();
                        }
                        else
                        {
                            outParam = JsonHelper.setIrisReturnValue(0, "签到成功", joOut).ToString();
                        }
                    }
                    else
                    {
                        // For BasicData and MedInsuQuery a fixed sign number is stored instead of
                        // one from the center, so these maintenance calls go on without a sign-in.
                        Variables.Global.curEvt.signno = "ABC123";
                        outParam = JsonHelper.setIrisReturnValue(0, "初始化成功（医保对照不初始化）！", null).ToString();
                    }
                }
                else
                {
                    outParam = JsonHelper.setIrisReturnValue(0, "初始化成功！", null).ToString();
                }

                return outParam;
            }
            catch (Exception ex)
            {
                outParam = JsonHelper.setExceptionJson(-100, "Init 异常", ex.Message).ToString();
                return outParam;
            }
            finally
            {
                Variables.Global.writeLog("初始化结果：" + outParam);
            }

        }

        /// <summary>
        /// Private wrapper that runs Init and turns its JSON into an int result. It returns 0 when
        /// parseIrisRtnValue accepts the result. Otherwise it returns -1, with outParam holding a
        /// ready error JSON that callers return unchanged.
        /// </summary>
        private int init(string inParam, out string outParam)
        {
            outParam = "";
            try
            {
                string errMsg;
                // Init returns text, so it is parsed back into a JObject before its return code is
                // checked.
                JObject joRtnObj = JObject.Parse(Init(inParam));
                if (JsonHelper.parseIrisRtnValue(joRtnObj, out errMsg) != 0)
                {
                    outParam = JsonHelper.setExceptionJson(-100, "init(HIS医保环境初始化)", errMsg).ToString();
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                outParam = JsonHelper.setExceptionJson(-100, "init(HIS医保环境初始化)异常", ex.Message).ToString();
                return -1;
            }
        }

        /// <summary>
        /// Reads the card and returns patient information for M1 and Z1. For any other
        /// businessType, outParam stays empty unless the name check below fails. Unlike the other
        /// entry points, it does not call parseInparam and reads businessType from the raw request
        /// itself.
        /// </summary>
        public string GetPatientInfo(string InParam)
        {
            Global.writeLog("GetPatientInfo入参:" + JsonHelper.Compress(InParam));
            string errMsg;
            string outParam = "";

            // The error from init is already JSON, so it is returned as it is.
            if (init(InParam, out errMsg) != 0)
            {
                outParam = errMsg;
                return outParam;
            }

            JObject joIN = JObject.Parse(InParam);
            string businessType = JsonHelper.getDestValue(joIN, "businessType");

            // admID comes from params[0].admID and must be numeric. These lines run before the try
            // block, so a value such as "A12" makes int.Parse throw out of the method instead of
            // producing error JSON.
            Variables.Global.pat.admID = JsonHelper.getDestValue(joIN, "params[0].admID");
            if (!string.IsNullOrEmpty(Variables.Global.pat.admID))
            {
                Variables.Global.pat.adm_Dr = int.Parse(Variables.Global.pat.admID);
            }

            try
            {

                switch (businessType)
                {
                    case "M1":
                        // On success readCard puts the HIS patient information into errMsg, and
                        // the next line copies it into a named variable.
                        if (hBus.readCard(out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-100, "读卡失败！", errMsg).ToString();
                            // A read failure in M1 leaves the switch with the error in outParam.
                            // If an admID was given, the name check below still runs afterwards.
                            break;
                        }

                        string HISPatinfo = errMsg;

                        // Global.pat is filled from the card data before the patient form is
                        // shown, so checkName below compares the name just read. M5 and Z5 use the
                        // opposite order and feed the form's output into this call.
                        if (hBus.setGlobalPatAfaterShowPatInfo(HISPatinfo, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "setGlobalPatAfaterShowPatInfo", errMsg).ToString();
                            return outParam;
                        }

                        // On failure showPatInfo already returns error JSON, which is passed
                        // through as it is. On success its JSON becomes the data of a code 0
                        // return.
                        if (hBus.showPatInfo(HISPatinfo, out errMsg) != 0)
                        {
                            outParam = errMsg;
                        }
                        else
                        {
                            outParam = JsonHelper.setIrisReturnValue(0, "", JObject.Parse(errMsg)).ToString();
                        }

                        break;

                    // Runs the same read, fill and show steps as M1, but in a nested else instead
                    // of breaking on a read failure.
                    case "Z1":
                        if (hBus.readCard(out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-100, "读卡失败！", errMsg).ToString();
                        }
                        else
                        {
                            string HISPatinfo2 = errMsg;

                            if (hBus.setGlobalPatAfaterShowPatInfo(HISPatinfo2, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "setGlobalPatAfaterShowPatInfo", errMsg).ToString();
                                return outParam;
                            }

                            if (hBus.showPatInfo(HISPatinfo2, out errMsg) != 0)
                            {
                                outParam = errMsg;
                            }
                            else
                            {
                                outParam = JsonHelper.setIrisReturnValue(0, "", JObject.Parse(errMsg)).ToString();
                            }
                        }

                        break;
                }

                // The name check runs only when an admID was given, and it uses Global.pat.name as
                // filled above. A mismatch replaces whatever the switch produced.
                if (!string.IsNullOrEmpty(Variables.Global.pat.admID))
                {
                    if (hBus.checkName(Variables.Global.pat.name, out errMsg) != 0)
                    {
                        outParam = JsonHelper.setExceptionJson(-1, "校验HIS与医保姓名是否一致", errMsg).ToString();
                        return outParam;
                    }
                }

                return outParam;

            }
            catch (Exception ex)
            {
                // Exceptions here are reported through setIrisReturnValue with code -1, while the
                // other transaction methods use setExceptionJson.
                outParam = JsonHelper.setIrisReturnValue(-1, "GetPatientInfo发生异常;" + ex.Message, null).ToString();
                return outParam;
            }
            finally
            {
                Global.writeLog("GetPatientInfo出参:" + JsonHelper.Compress(outParam));
            }

        }

        /// <summary>
        /// Handles visit registration and its reversal. Z2 registers an inpatient, Z2C cancels that
        /// registration at the center, the platform and HIS, and Z6C cancels a discharge
        /// registration. M2, M2C, Z0 and Z6 do nothing and return an empty string, and any other
        /// type is rejected.
        /// </summary>
        public string Register(string InParam)
        {
            Global.writeLog("Register 入参:" + JsonHelper.Compress(InParam));
            string errMsg;
            string outParam = "";



            try
            {
                if (parseInparam(InParam, out errMsg) != 0)
                {
                    outParam = JsonHelper.setExceptionJson(-1, "", errMsg).ToString();
                    return outParam;
                }

                if (init(InParam, out errMsg) != 0)
                {
                    outParam = errMsg;
                    return outParam;
                }


                // GetRegPatInfo replaces the Global.pat reference through its out parameter, so
                // patient fields set by earlier calls give way to whatever this call produces.
                hBus.GetRegPatInfo(businessType, joInParam, out Variables.Global.pat);


                switch (businessType)
                {
                    case "M2":
                        break;

                    case "M2C":

                        break;

                    case "Z0"://预登记

                        break;

                    // Z2 order: name check, registration form, center service 2401, HIS insurance
                    // info, platform save, HIS save. A failure after the center call returns an
                    // error while the center registration stays in place.
                    case "Z2":
                        Variables.Global.pat.admType = 2;
                        Variables.Global.writeLog(Variables.Global.pat.insuType);

                        // 校验患者姓名
                        string ssout = "";
                        if (hBus.checkName(Variables.Global.pat.name, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "校验HIS与医保姓名是否一致", errMsg).ToString();
                            return outParam;
                        }

                        // The registration form returns 0 with its input JSON in ssout, or a
                        // non-zero result with error text in ssout.
                        if (hBus.showInPatRegisterForm(out ssout) == 0)
                        {

                            Variables.Global.writeLog(ssout);

                            // The same form output is built twice. The plain version is kept for
                            // the platform and HIS saves, and the setCenterInpar version is what
                            // is sent to the center.
                            JObject jo3401A = JObject.Parse(JsonHelper.setCenterInpar_plain("2401", ssout));

                            JObject joo = JObject.Parse(JsonHelper.setCenterInpar("2401", ssout));
                            JObject joOut = invoker.invokeCenterService("2401", joo);

                            if (JsonHelper.parseCenterRtnValue(joOut, out errMsg) == 0)
                            {
                                // These flags are added to the center response so that
                                // saveInpatRegisterInfo receives them with it. Z2 stores type 1,
                                // while M5 stores type 3.
                                joOut.Add("validflag", 1);
                                joOut.Add("regstate", 1);
                                joOut.Add("type", 1);
                                // The visit ID is read from output.result.mdtrt_id, whereas the M5
                                // outpatient path reads output.data.mdtrt_id.
                                Variables.Global.pat.mdtrtID = JsonHelper.getDestValue(joOut, "output.result.mdtrt_id");



                                // If saving the insurance info fails, the operator chooses: Yes
                                // falls through the empty block and registration goes on, while No
                                // returns an error.
                                if (hBus.insertPatCurInsuInfo(JsonHelper.getDestValue(joParam, "patientInfo"), out errMsg) != 0)
                                {
                                    if (DialogResult.Yes == MessageBox.Show(errMsg, " 是否继续？ ", System.Windows.Forms.MessageBoxButtons.YesNo))
                                    {
                                    }
                                    else
                                    {
                                        outParam = JsonHelper.setExceptionJson(-1, "插入患者本次就诊用的参保信息，请联系管理员！", errMsg).ToString();
                                        return outParam;
                                    }
                                }

                                if (mIS.saveInpatRegisterInfo(jo3401A, joOut, out errMsg) != 0)
                                {
                                    outParam = JsonHelper.setExceptionJson(-1, "云平台保存登记信息", errMsg).ToString();
                                    return outParam;
                                }

                                if (hIS.returnRegisterInfo(jo3401A, joOut, out errMsg) != 0)
                                {
                                    outParam = JsonHelper.setExceptionJson(-1, "HIS平台保存登记信息", errMsg).ToString();
                                    return outParam;
                                }
                                else
                                {
                                    outParam = JsonHelper.setIrisReturnValue(0, "登记成功", null).ToString();
                                }
                            }
                            else
                            {
                                // A center failure is reported under the registration-form label,
                                // with the center's own error text.
                                outParam = JsonHelper.setExceptionJson(-1, "展示登记界面", errMsg).ToString();
                                return outParam;
                            }
                        }
                        else
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "展示登记界面", ssout).ToString();
                            return outParam;
                        }

                        break;

                    // Cancels in the order center (2404), platform, HIS, and then deletes the
                    // platform fees. Each failure after the center step names which systems were
                    // already cancelled.
                    case "Z2C":
                        //对中心进行撤销取消登记


                        if (cBus.cancleRegister("2404", out errMsg) != 0)
                        {
                            // IndexOf returns 0 only when the center message starts with the
                            // quoted phrase, and -1 when the phrase is absent. In every other case
                            // the operator is asked whether to force the local cancellation: Yes
                            // goes on to the platform and HIS steps, and No returns. A message
                            // that starts with the phrase returns an error at once.
                            int rtnFlag = errMsg.IndexOf("不存在有效的就诊登记信息");

                            if (rtnFlag != 0)
                            {
                                if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show("医保中心提示：" +
                                    errMsg + "，是否强制撤销HIS医保登记信息？", "提示", System.Windows.Forms.MessageBoxButtons.YesNo))
                                {
                                }
                                else
                                {
                                    outParam = JsonHelper.setExceptionJson(-1, "中心取消登记失败，", errMsg).ToString();
                                    return outParam;
                                }
                            }
                            else
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "中心取消登记失败，", errMsg).ToString();
                                return outParam;
                            }
                        }

                        //对中间件数据进行取消 删除医保数据
                        if (mIS.cancleRegister(1, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "中心取消登记成功，但云医保平台取消失败，", errMsg).ToString();
                            return outParam;
                        }
                        //对HIS进行取消医保登记
                        if (hIS.cancleRegister(out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "中心和云医保平台取消登记成功，但HIS取消失败，", errMsg).ToString();
                            return outParam;
                        }

                        //取消登记成功时同时删除费用表
                        mIS.deleteFee(out errMsg);


                        outParam = JsonHelper.setIrisReturnValue(0, "取消医保登记成功", null).ToString();
                        break;

                    case "Z6"://暂无出院登记
                        break;

                    case "Z6C":
                        // Only the center discharge registration is cancelled here, through
                        // service 2405. Neither the platform nor HIS is touched.
                        if (cBus.cancleRegister("2405", out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "取消出院登记", errMsg).ToString();
                            return outParam;
                        }
                        outParam = JsonHelper.setIrisReturnValue(0, "取消出院登记成功", null).ToString();
                        break;


                    default:
                        outParam = JsonHelper.setExceptionJson(-1, "Register 交易", "传入的业务编码不对！").ToString();
                        return outParam;
                }

                return outParam;

            }
            catch (Exception ex)
            {
                outParam = JsonHelper.setIrisReturnValue(-1, "Register 发生异常;" + ex.Message, null).ToString();
                return outParam;
            }
            finally
            {
                Global.writeLog("Register 出参:" + JsonHelper.Compress(outParam));
            }
        }

        /// <summary>
        /// Uploads or withdraws inpatient fees. Z3 clears earlier uploads, optionally runs the 3101
        /// pre-analysis, converts HIS fees to insurance codes and uploads them through 2301. Z3C
        /// withdraws them at the center and the platform. M3 and M3C return an empty string.
        /// </summary>
        public string FeeUpload(string InParam)
        {
            Global.writeLog("FeeUpload 入参:" + JsonHelper.Compress(InParam));
            string errMsg;
            string outParam = "";

            try
            {
                if (parseInparam(InParam, out errMsg) != 0)
                {
                    outParam = JsonHelper.setExceptionJson(-1, "", errMsg).ToString();
                    return outParam;
                }


                if (init(InParam, out errMsg) != 0)
                {
                    outParam = errMsg;
                    return outParam;
                }


                // As in Register, the out parameter replaces the Global.pat reference with this
                // call's patient data.
                hBus.GetFeeHisInfo(businessType, joInParam, out Variables.Global.pat);

                switch (businessType)
                {
                    case "M3":

                        break;

                    case "M3C":

                        break;

                    case "Z3":

                        // The platform registration record supplies the medical type and insurance
                        // type. On success errMsg holds JSON whose data object has MedicalType and
                        // InsuType.
                        if (mIS.queryRegisterInfo(1, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "查询患者云平台登记信息", errMsg).ToString();
                            return outParam;
                        }

                        //登记信息返回变量
                        JObject queryRes = JObject.Parse(errMsg);
                        // 数据初始化
                        Variables.Global.pat.medType = JsonHelper.getDestValue(queryRes, "data.MedicalType");
                        Variables.Global.pat.insuType = JsonHelper.getDestValue(queryRes, "data.InsuType");



                        // 先删除已经上传的费用
                        cBus.cancleFeeUpload("2302", out errMsg);
                        mIS.deleteFee(out errMsg);


                        JObject joAIORes;
                        JArray jaFeeDetails;


                        //获取HIS费用信息
                        if (Global.curEvt.ext.isOpenAnalysis)
                        {
                            if (hIS.GetInsuPatInfo("5", Global.pat, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "获取3101医保明细审核事前分析服务入参失败：", errMsg).ToString();
                                return outParam;
                            }

                            //获得数据信息
                            JObject joIN31 = new JObject();
                            joIN31 = JObject.Parse(errMsg);

                            // The input JSON is serialised and its "\r\n" pairs are removed before
                            // it is wrapped for service 3101.
                            JObject jo31Res = invoker.invokeCenterService("3101", JsonHelper.setCenterInpar("3101", joIN31.ToString().Replace("\r\n", "")));

                            if (JsonHelper.parseCenterRtnValue(jo31Res, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "【3101】医保明细审核事前分析服务调用失败：", errMsg).ToString();
                                return outParam;
                            }

                            //显示弹窗
                            JArray joFeeInfo31 = JArray.Parse(JsonHelper.getDestValue(jo31Res, "output.result"));
                            // When the output.result array is empty, no form is shown and the
                            // upload goes on. Otherwise the operator must confirm the findings
                            // with OK, and any other dialog result aborts with an error.
                            if (joFeeInfo31.HasValues)
                            {
                                PreAndInProcessAnalysisForm TYSH = new PreAndInProcessAnalysisForm(jo31Res);
                                if (TYSH.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                                {
                                    errMsg = "事前事中审核不通过，操作员取消!";
                                    outParam = JsonHelper.setExceptionJson(-1, "【3101】医保明细审核事前分析服务调用失败：", errMsg).ToString();
                                    return outParam;
                                }
                            }
                        }
                        // getHisFee returns the HIS fee JSON in errMsg. convertHisFeeWithInsuCode
                        // then maps it to insurance codes and returns JSON whose data array is the
                        // list that gets uploaded.
                        if (hIS.getHisFee(Global.pat, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "获取HIS费用", errMsg).ToString();
                            return outParam;
                        }


                        joAIORes = JObject.Parse(errMsg);

                        if (mIS.convertHisFeeWithInsuCode(joAIORes, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "转换HIS费用", errMsg).ToString();
                            return outParam;
                        }

                        jaFeeDetails = JArray.Parse(JsonHelper.getDestValue(JObject.Parse(errMsg), "data"));

                        //调用中心入参费用上传方法进行费用上传
                        if (hBus.uploadFeeToCenter("2301", 10, jaFeeDetails, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "上传费用", errMsg).ToString();
                            return outParam;
                        }


                        outParam = JsonHelper.setIrisReturnValue(0, "住院费用上传成功", null).ToString();
                        break;

                    case "Z3C":

                        // Unlike Z3, a failure here stops the call. The platform fees are deleted
                        // only after the center has accepted the cancellation.
                        if (cBus.cancleFeeUpload("2302", out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "取消中心费用", errMsg).ToString();
                            return outParam;
                        }

                        if (mIS.deleteFee(out errMsg) != 0) // 删除医保平台费用
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "删除医保平台费用", errMsg).ToString();
                            return outParam;
                        }

                        outParam = JsonHelper.setIrisReturnValue(0, "住院费用上传取消成功", null).ToString();

                        break;

                    default:
                        outParam = JsonHelper.setExceptionJson(-1, "FeeUpload 交易", "传入的业务编码不对！").ToString();
                        return outParam;
                }

                return outParam;

            }
            catch (Exception ex)
            {
                outParam = JsonHelper.setExceptionJson(-1, "FeeUpload 交易", ex.Message).ToString();
                return outParam;
            }
            finally
            {
                Global.writeLog("FeeUpload 出参：" + JsonHelper.Compress(outParam));
            }


        }

        /// <summary>
        /// Runs settlements and their reversals. M5 and Z5 are full outpatient and inpatient
        /// settlements, M5C and Z5C reverse them, the M6 types delegate to MobilePay, Z4 is a
        /// pre-settlement, and M4 shows a form. Each branch stops at the first failing step and
        /// reports which systems have already changed.
        /// </summary>
        public string Settlement(string InParam)
        {
            Global.writeLog("Settlement 入参：" + JsonHelper.Compress(InParam));
            string errMsg;
            string outParam = "";

            try
            {
                if (parseInparam(InParam, out errMsg) != 0)
                {
                    outParam = JsonHelper.setExceptionJson(-1, "", errMsg).ToString();
                    return outParam;
                }

                if (init(InParam, out errMsg) != 0)
                {
                    outParam = errMsg;
                    return outParam;
                }


                // GetSettlementHisInfo replaces Global.pat before the switch. The M5C and Z5C
                // reversals then read its settlID, mdtrtID and adm_Dr.
                hBus.GetSettlementHisInfo(businessType, joInParam, out Variables.Global.pat);



                switch (businessType)
                {
                    case "M4":
                        // After an OK close, outParam is the plain text "调用结束" rather than JSON.
                        // Any other close returns an empty string.
                        OutpatientRegistration OPR = new OutpatientRegistration();

                        if (OPR.ShowDialog() == DialogResult.OK)
                        {
                            outParam = "调用结束";
                        }
                        break;

                    case "M4C":
                        break;
                    //门特
                    case "M5":
                        Variables.Global.pat.admType = 1;
                        string HISPatinfo = "";
                        if (hBus.readCard(out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-100, "读卡失败！", errMsg).ToString();
                            return outParam;
                        }
                        HISPatinfo = errMsg;
                        // Here the patient form runs first, and its output replaces HISPatinfo.
                        // The data shown and confirmed in the form is what fills Global.pat and is
                        // later saved as insurance info.
                        if (hBus.showPatInfo(HISPatinfo, out errMsg) != 0)
                        {
                            outParam = errMsg;
                            return outParam;
                        }

                        HISPatinfo = errMsg;

                        // 给pat赋值
                        if (hBus.setGlobalPatAfaterShowPatInfo(HISPatinfo, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "setGlobalPatAfaterShowPatInfo", errMsg).ToString();
                            return outParam;
                        }

                        // 校验患者姓名
                        if (hBus.checkName(Variables.Global.pat.name, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "校验HIS与医保姓名是否一致", errMsg).ToString();
                            return outParam;
                        }


                        // On success the form's JSON in errMsg carries data for service 2201,
                        // mdtrtinfo and diseinfo for 2203A, and a settlement section reused for
                        // 2207_B.
                        if (hBus.showOutPatRegisterForm(out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "显示登记面板", errMsg).ToString();
                            return outParam;
                        }


                        JObject jo3401A = JObject.Parse(errMsg);

                        // The data section is parsed twice so that one copy can be wrapped for
                        // sending while the other is wrapped plain for the log and the platform
                        // save. Wrapping one object in place would leave nothing unwrapped to
                        // save.
                        JObject j34pat = JObject.Parse(JsonHelper.getDestProperty(jo3401A, "data"));

                        JObject jolog = JObject.Parse(JsonHelper.getDestProperty(jo3401A, "data"));
                        j34pat = JObject.Parse(JsonHelper.setCenterInpar("2201", j34pat));
                        jolog = JObject.Parse(JsonHelper.setCenterInpar_plain("2201", jolog));

                        JObject jo3402A = new JObject();
                        JObject js3402A = new JObject();

                        // The 2203A body is built from the form's mdtrtinfo and diseinfo. The
                        // visit ID is missing at this point and is added once 2201 has returned
                        // it.
                        jo3402A.Add("mdtrtinfo", JObject.Parse(JsonHelper.getDestValue(jo3401A, "mdtrtinfo")));
                        jo3402A.Add("diseinfo", JArray.Parse(JsonHelper.getDestValue(jo3401A, "diseinfo")));

                        JObject jo34Res = invoker.invokeCenterService("2201", j34pat);


                        if (JsonHelper.parseCenterRtnValue(jo34Res, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "医保挂号", errMsg).ToString();
                            return outParam;
                        }

                        // This visit ID is stored globally. Every later step in M5 uses it,
                        // including fee upload, the analyses and the settlement body.
                        Variables.Global.pat.mdtrtID = JsonHelper.getDestValue(jo34Res, "output.data.mdtrt_id");

                        //保存登记信息
                        //调用HIS登记事务方法
                        if (hBus.insertPatCurInsuInfo(HISPatinfo, out errMsg) != 0)
                        {
                            if (DialogResult.Yes == MessageBox.Show(errMsg, " 是否继续？ ", System.Windows.Forms.MessageBoxButtons.YesNo))
                            {
                            }
                            else
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "插入患者本次就诊用的参保信息，请联系管理员！是否继续？", errMsg).ToString();
                                return outParam;
                            }
                        }

                        //调用2203A 进行登记
                        jo3402A["mdtrtinfo"]["mdtrt_id"] = Variables.Global.pat.mdtrtID;
                        js3402A = JObject.Parse(JsonHelper.setCenterInpar_plain("2203A", jo3402A));//日志打印
                        jo3402A = JObject.Parse(JsonHelper.setCenterInpar("2203A", jo3402A));//中心上传
                        // Type 3 marks this platform registration record. M5C's platform
                        // cancellation passes the same number.
                        jo34Res.Add("validflag", 1);
                        jo34Res.Add("regstate", 1);
                        jo34Res.Add("type", 3);

                        Variables.Global.writeLog(jolog.ToString());
                        //保存云医保平台
                        if (mIS.saveOutpatRegisterInfo(jolog, jo34Res, js3402A, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "中心登记成功但医保平台保存失败，请联系管理员！", errMsg).ToString();
                            return outParam;
                        }


                        JObject jo3402Res = invoker.invokeCenterService("2203A", jo3402A);


                        if (JsonHelper.parseCenterRtnValue(jo3402Res, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "门诊就诊信息上传", errMsg).ToString();
                            return outParam;
                        }

                        //事前分析
                        if (Global.curEvt.ext.isOpenAnalysis)
                        {

                            //获取HIS费用信息
                            if (hIS.GetInsuPatInfo("1", Global.pat, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "获取3101医保明细审核事前分析服务入参失败：", errMsg).ToString();
                                return outParam;
                            }
                            //获得数据信息
                            JObject joIN31 = new JObject();
                            joIN31 = JObject.Parse(errMsg);
                            // Scene "1" is passed to GetInsuPatInfo for the 3101 pre-analysis. The
                            // dialog handling is the same as in Z3.
                            JObject jo31Res = invoker.invokeCenterService("3101", JsonHelper.setCenterInpar("3101", joIN31.ToString().Replace("\r\n", "")));

                            if (JsonHelper.parseCenterRtnValue(jo31Res, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "【3101】医保明细审核事前分析服务调用失败：", errMsg).ToString();
                                return outParam;
                            }

                            //显示弹窗
                            JArray joFeeInfo31 = JArray.Parse(JsonHelper.getDestValue(jo31Res, "output.result"));
                            if (joFeeInfo31.HasValues)
                            {
                                PreAndInProcessAnalysisForm TYSH = new PreAndInProcessAnalysisForm(jo31Res);
                                if (TYSH.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                                {
                                    errMsg = "事前事中审核不通过，操作员取消!";
                                    outParam = JsonHelper.setExceptionJson(-1, "【3101】医保明细审核事前分析服务调用失败：", errMsg).ToString();
                                    return outParam;
                                }
                            }
                        }

                        // Fees are uploaded through service 2204 between the pre-analysis and the
                        // in-process analysis, so that 3102 runs on the uploaded items.
                        if (hBus.uploadFee("2204", 50, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "费用上传", errMsg).ToString();
                            return outParam;
                        }


                        //事中分析
                        if (Global.curEvt.ext.isOpenAnalysis)
                        {

                            //获取HIS费用信息
                            if (hIS.GetInsuPatInfo("2", Global.pat, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "获取3102医保明细审核事中分析服务入参失败：", errMsg).ToString();
                                return outParam;
                            }

                            //获得数据信息
                            JObject joIN32 = new JObject();
                            joIN32 = JObject.Parse(errMsg);
                            // Scene "2" is passed to GetInsuPatInfo for the 3102 in-process
                            // analysis. An empty result array skips the dialog.
                            JObject jo32Res = invoker.invokeCenterService("3102", JsonHelper.setCenterInpar("3102", joIN32.ToString().Replace("\r\n", "")));

                            if (JsonHelper.parseCenterRtnValue(jo32Res, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "【3102】医保明细审核事中分析服务调用失败：", errMsg).ToString();
                                return outParam;
                            }

                            //显示弹窗
                            JArray joFeeInfo32 = JArray.Parse(JsonHelper.getDestValue(jo32Res, "output.result"));
                            if (joFeeInfo32.HasValues)
                            {
                                PreAndInProcessAnalysisForm TYSH = new PreAndInProcessAnalysisForm(jo32Res);
                                if (TYSH.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                                {
                                    errMsg = "事前事中审核不通过，操作员取消!";
                                    outParam = JsonHelper.setExceptionJson(-1, "【3102】医保明细审核事中分析服务调用失败：", errMsg).ToString();
                                    return outParam;
                                }
                            }
                        }

                        //获取医保费用汇总金额
                        if (mIS.getSumFee(out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "获取医保费用各项汇总金额", errMsg).ToString();
                            return outParam;
                        }

                        JObject joData = JObject.Parse(errMsg);

                        //结算信息预覆盖
                        JObject jo3404A = JObject.Parse(JsonHelper.getDestValue(jo3401A, "settlement"));

                        jo3404A["mdtrt_id"] = Variables.Global.pat.mdtrtID;
                        jo3404A["medfee_sumamt"] = JsonHelper.getDestValue(joData, "data.Sumamt");

                        // preSettlement_OutPat shows the payment breakdown. The Global.Set amounts
                        // read in the card check below are taken as set by this step.
                        if (hBus.preSettlement_OutPat(jo3404A, out errMsg) != 0) // 获取支付方式信息展示
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "结算信息展示", errMsg).ToString();
                            return outParam;
                        }

                        //结算读卡验密
                        if (Global.pat.mdtrtcertType == "03" || Global.pat.mdtrtcertType == "02")
                        {
                            if (hBus.JSCheckInfo(Global.Set.fZFY + "|" + Global.Set.fZHZFJE + "|" + Global.Set.fYBZFJE, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "结算读卡验密失败！", errMsg).ToString();
                                return outParam;
                            }
                            jo3404A["mdtrt_cert_type"] = Global.pat.mdtrtcertType;
                            jo3404A["mdtrt_cert_no"] = Global.pat.mdtrtcertNO;
                        }

                        JObject jo3404Ain = new JObject();

                        // The settlement fields are sent under a data property, which is the shape
                        // the 2207_B service is called with here.
                        jo3404Ain.Add("data", jo3404A);
                        //结算服务
                        JObject jo3404Res = invoker.invokeCenterService("2207_B", JsonHelper.setCenterInpar("2207_B", jo3404Ain));



                        if (JsonHelper.parseCenterRtnValue(jo3404Res, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "结算失败", errMsg).ToString();
                            return outParam;
                        }



                        //保存平台结算信息
                        if (mIS.saveSettlement(jo3404Res, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "结算成功，但云医保平台保存失败", errMsg).ToString();
                            return outParam;
                        }

                        //门诊结算保存结算明细
                        if (mIS.saveSettlementDetail(jo3404Res, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "云医保平台保存结算明细失败", errMsg).ToString();
                            return outParam;
                        }


                        // output.setlinfo from the center response is what HIS receives, together
                        // with the request built above.
                        JObject joSettleInfoRes = JObject.Parse(JsonHelper.getDestValue(jo3404Res, "output.setlinfo"));


                        //门诊结算返回信息
                        if (hIS.returnOutpatSettlementInfo(jo3404A, joSettleInfoRes, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "返回结算信息给HIS", errMsg).ToString();
                            return outParam;
                        }
                        else
                        {
                            // HIS's reply and the full center response are combined by
                            // returnToFrontEndAfterSettlement. Its return code is not checked, and
                            // its errMsg JSON becomes the data of the success result.
                            JObject joStlInfoOut = JObject.Parse(errMsg);

                            hBus.returnToFrontEndAfterSettlement(jo3404Res, joStlInfoOut, out errMsg);

                            outParam = JsonHelper.setIrisReturnValue(0, "结算成功", JObject.Parse(errMsg)).ToString();
                        }
                        break;

                    // Reverses an outpatient settlement. It first reads the insured-area code from
                    // the platform's valid settlement record, then cancels the settlement at the
                    // center (2208), then the platform record, then the fee upload and
                    // registration, and finally HIS.
                    case "M5C":



                        // The query looks for a valid record (billType 1, ValidFlag 1) for this
                        // hospital, interface and settlement ID. The numeric IDs are concatenated
                        // directly, and the settlement ID sits inside an escaped quoted literal.
                        string sqlQSett = "SELECT * FROM  BS_MedInsuSettlement WHERE billType = 1 and ValidFlag = 1 ";
                        sqlQSett += " AND Hospital_Dr=" + Variables.Global.inf.hospitalDr.ToString()
                                 + " AND Interface_Dr=" + Variables.Global.inf.interfaceDr.ToString();
                        sqlQSett += " AND SettlementID ='" + escapeSql(Variables.Global.pat.settlID) + "'";

                        JObject joQSett = new JObject();
                        joQSett.Add("sqlStr", sqlQSett);

                        JObject joResStt = mIS.QuerySettlementInfo(joQSett);
                        // The first row supplies insuplc_admdvs for the center cancellation. When
                        // no row matches, the value is empty.
                        Variables.Global.pat.insuplc_admdvs = JsonHelper.getDestValue(joResStt, "result.data[0].insuplc_admdvs");

                        string sSettlID;
                        // 先取消结算交易
                        if (cBus.cancleSettlement("2208", out errMsg) != 0)
                        {
                            // IndexOf returns 0 only when the center message starts with the
                            // quoted phrase. Any other message, including one that lacks the
                            // phrase and gives -1, leads to the force prompt. A message that
                            // starts with the phrase goes to the platform check in the else
                            // branch.
                            int rtnFlag0 = errMsg.IndexOf("获取到的就诊信息为无效状态，不能办理结算撤销业务");

                            if (rtnFlag0 != 0)
                            {
                                if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show("医保中心提示：" +
                                    errMsg + "，是否强制撤销HIS结算信息？", "提示", System.Windows.Forms.MessageBoxButtons.YesNo))
                                {
                                    // "YC" marks a forced reversal. It allows a platform
                                    // cancellation to fail and skips the center fee and
                                    // registration cancellations below, so only the platform and
                                    // HIS are changed.
                                    sSettlID = "YC";
                                }
                                else
                                {
                                    outParam = JsonHelper.setExceptionJson(-1, "中心取消结算失败，", errMsg).ToString();
                                    return outParam;
                                }
                            }
                            else
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "取消中心结算", errMsg).ToString();

                                // This looks for a platform record already reversed (ValidFlag 0,
                                // BillType -1) with this settlement ID. Such a row means the
                                // center refund went through earlier.
                                string sqlQSett0 = " SELECT * FROM  BS_MedInsuSettlement WHERE  ValidFlag = 0 AND BillType = -1 ";
                                sqlQSett0 += " AND Hospital_Dr=" + Variables.Global.inf.hospitalDr.ToString()
                                         + " AND Interface_Dr=" + Variables.Global.inf.interfaceDr.ToString();
                                sqlQSett0 += " AND SettlementID ='" + escapeSql(Variables.Global.pat.settlID) + "'";

                                JObject joQSett0 = new JObject();
                                joQSett0.Add("sqlStr", sqlQSett0);

                                JObject joResStt0 = mIS.QuerySettlementInfo(joQSett0);

                                JArray jaQ0 = JArray.Parse(JsonHelper.getDestValue(joResStt0, "result.data"));

                                // Exactly one reversed row lets the operator force the HIS refund,
                                // and Yes returns code 0 with an explanation. No keeps the -1 set
                                // above, and zero or several rows return the -1 below. In all
                                // these cases the method returns without calling HIS.
                                if (jaQ0.Count == 1)
                                {
                                    if (DialogResult.Yes == MessageBox.Show("中心提示：" + errMsg
                                        , " 该费用在医保中心已成功退费但在HIS未成功退费，是否强制退HIS费用？ ", System.Windows.Forms.MessageBoxButtons.YesNo))
                                    {
                                        outParam = JsonHelper.setExceptionJson(0, "该费用在医保中心已成功退费但在HIS未成功退费，收款员选择强制退HIS费用！", errMsg).ToString();

                                    }
                                }
                                else
                                {
                                    outParam = JsonHelper.setExceptionJson(-1, "取消中心结算(云医保平台未退费或未查询到退费记录)", errMsg).ToString();
                                }


                                return outParam;
                            }

                        }
                        else
                        {
                            // On success the center response carries output.setlinfo.setl_id,
                            // which identifies the platform record to cancel.
                            sSettlID = JsonHelper.getDestValue(JObject.Parse(errMsg), "output.setlinfo.setl_id");
                        }


                        // 取消平台的结算信息
                        if (mIS.cancleSettlement(sSettlID, out errMsg) != 0)  // 取消云平台结算信息
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "取消平台结算信息", errMsg).ToString();
                            if (sSettlID != "YC") return outParam;
                        }

                        if (sSettlID != "YC")
                        {
                            // 先删除费用上传记录
                            if (cBus.cancleFeeUpload("2205", out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "取消中心费用", errMsg).ToString();
                                return outParam;
                            }

                            if (mIS.deleteFee(out errMsg) != 0) // 删除医保平台费用
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "删除医保平台费用", errMsg).ToString();
                                return outParam;
                            }

                            // 在撤销登记
                            if (cBus.cancleRegister("2202", out errMsg) != 0) // 中心取消登记
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "中心取消登记失败，", errMsg).ToString();
                                return outParam;
                            }
                            //取消登记成功时取消平台登记信息
                            if (mIS.cancleRegister(3, out errMsg) != 0) // 云平台取消登记
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "中心取消登记成功，但云医保平台取消失败，", errMsg).ToString();
                                return outParam;
                            }
                        }

                        // 取消HIS的结算信息
                        if (hIS.cancleSettlementInfo(joParam, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "取消HIS结算信息", errMsg).ToString();
                            return outParam;
                        }

                        outParam = JsonHelper.setIrisReturnValue(0, "取消结算成功", null).ToString();
                        break;

                    case "M6":
                        // MobilePay is built from the raw request. A non-empty errMsg after
                        // construction means it could not be set up. On success its errMsg is
                        // returned unchanged as the result.
                        Business.MobilePay mobilePay = new Business.MobilePay(InParam, out errMsg);
                        if (errMsg != "")
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "Settlement 交易1", errMsg).ToString();
                            return outParam;
                        }
                        if (mobilePay.MobilePaySettlement(out errMsg) != 0)
                            outParam = JsonHelper.setExceptionJson(-1, "Settlement 交易2", errMsg).ToString();
                        else
                            outParam = errMsg;
                        return outParam;
                    case "M6C":
                        // onlineYBFalg comes from the shared joInsuAdmObj and defaults to "N" when
                        // empty. Because that field is assigned only when the request has
                        // insuAdmObj, the value may come from an earlier request.
                        string onlineYBFalg = JsonHelper.getDestValue(joInsuAdmObj, "onlineYBFalg");
                        Business.MobilePay mobilePay2 = new Business.MobilePay(InParam, out errMsg);
                        if (errMsg != "")
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "Settlement 交易3", errMsg).ToString();
                            return outParam;
                        }
                        if (string.IsNullOrEmpty(onlineYBFalg)) mobilePay2.MSettl.onlineYBFalg = "N";
                        else mobilePay2.MSettl.onlineYBFalg = onlineYBFalg;
                        if (mobilePay2.MobilePayCancelSettlement(out errMsg) != 0)
                            outParam = JsonHelper.setExceptionJson(-1, "Settlement 交易4", errMsg).ToString();
                        else
                            outParam = JsonHelper.setExceptionJson(0, "Settlement 交易5", errMsg).ToString();
                        return outParam;
                    case "M6Confirm":
                        Business.MobilePay mobilePay3 = new Business.MobilePay(InParam, out errMsg);
                        if (errMsg != "")
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "Settlement 交易6", errMsg).ToString();
                            return outParam;
                        }
                        if (mobilePay3.MobilePayConfirmSettlement(out errMsg) != 0)
                            outParam = JsonHelper.setExceptionJson(-1, "Settlement 交易7", errMsg).ToString();
                        else
                            outParam = errMsg;
                        return outParam;
                    case "M6CallBack":
                        // A local request is built with an insuAdmObj holding an empty payOrdId,
                        // and the shared joInsuAdmObj is replaced at the same time. JObject.Add
                        // throws if the request already has insuAdmObj, and the catch reports that
                        // as an error.
                        JObject joInParam = JObject.Parse(InParam);
                        joInsuAdmObj = new JObject();
                        joInsuAdmObj.Add("payOrdId", "");
                        joInParam.Add("insuAdmObj", joInsuAdmObj);
                        Business.MobilePay mobilePay4 = new Business.MobilePay(joInParam.ToString(), out errMsg);
                        if (errMsg != "")
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "Settlement 交易8", errMsg).ToString();
                            return outParam;
                        }
                        // The callback result text is returned as it is, whether or not the call
                        // succeeded.
                        if (mobilePay4.MobilePayCallbackSettlement(out errMsg) != 0)
                            outParam = errMsg;
                        else
                            outParam = errMsg;
                        return outParam;
                    case "Z4":

                        // The admission-type and in/out markers are set before preSettlement,
                        // which sends service 2303. Its result object is not used, and only a
                        // success message is returned.
                        Variables.Global.pat.RYorCY = "2";
                        Variables.Global.pat.admType = 2;
                        JObject joTmpZ41 = new JObject();
                        if (hBus.preSettlement("2303", out joTmpZ41, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "结算信息展示", errMsg).ToString();
                            return outParam;
                        }

                        outParam = JsonHelper.setIrisReturnValue(0, "预结算成功", null).ToString();

                        break;

                    case "Z4C":
                        // Pre-settlement cancellation is refused with code -100 and no message
                        // text.
                        outParam = JsonHelper.setExceptionJson(-100, "该接口不支持预结算取消！", null).ToString();

                        break;

                    case "Z5":

                        // HISPatinfo is the local declared in the M5 section. All sections of a
                        // switch share one scope, so Z5 reuses it here instead of declaring a new
                        // one.
                        HISPatinfo = "";
                        if (hBus.readCard(out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-100, "读卡失败！", errMsg).ToString();
                            return outParam;
                        }
                        HISPatinfo = errMsg;
                        if (hBus.showPatInfo(HISPatinfo, out errMsg) != 0)
                        {
                            outParam = errMsg;
                            return outParam;
                        }

                        HISPatinfo = errMsg;

                        // 给pat赋值
                        if (hBus.setGlobalPatAfaterShowPatInfo(HISPatinfo, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "setGlobalPatAfaterShowPatInfo", errMsg).ToString();
                            return outParam;
                        }

                        // 校验患者姓名
                        if (hBus.checkName(Variables.Global.pat.name, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "校验HIS与医保姓名是否一致", errMsg).ToString();
                            return outParam;
                        }

                        //住院结算环节 明细审核分析
                        //事中分析
                        if (Global.curEvt.ext.isOpenAnalysis)
                        {

                            //获取HIS费用信息
                            if (hIS.GetInsuPatInfo("9", Global.pat, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "获取3102医保明细审核事中分析服务入参失败：", errMsg).ToString();
                                return outParam;
                            }

                            //获得数据信息
                            JObject joIN32 = new JObject();
                            joIN32 = JObject.Parse(errMsg);
                            JObject jo32Res = invoker.invokeCenterService("3102", JsonHelper.setCenterInpar("3102", joIN32.ToString().Replace("\r\n", "")));

                            if (JsonHelper.parseCenterRtnValue(jo32Res, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "【3102】医保明细审核事中分析服务调用失败：", errMsg).ToString();
                                return outParam;
                            }

                            //显示弹窗
                            JArray joFeeInfo32 = JArray.Parse(JsonHelper.getDestValue(jo32Res, "output.result"));
                            if (joFeeInfo32.HasValues)
                            {
                                PreAndInProcessAnalysisForm TYSH = new PreAndInProcessAnalysisForm(jo32Res);
                                if (TYSH.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                                {
                                    errMsg = "事前事中审核不通过，操作员取消!";
                                    outParam = JsonHelper.setExceptionJson(-1, "【3102】医保明细审核事中分析服务调用失败：", errMsg).ToString();
                                    return outParam;
                                }
                            }
                        }

                        // These two values are assigned again after the patient data was set from
                        // HIS, so preSettlement 2303_B sees inpatient values whatever
                        // setGlobalPatAfaterShowPatInfo wrote.
                        Variables.Global.pat.admType = 2;
                        Variables.Global.pat.RYorCY = "2";
                        JObject joTmpZ51 = new JObject();
                        // 住院预结算
                        if (hBus.preSettlement("2303_B", out joTmpZ51, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "结算信息展示", errMsg).ToString();
                            return outParam;
                        }

                        // The pre-settlement output's Settlement section becomes the body of
                        // service 2304_B, with certificate details added for card types "03" and
                        // "02".
                        JObject joSettlementZ5 = JObject.Parse(JsonHelper.getDestValue(joTmpZ51, "Settlement"));

                        if (Global.pat.mdtrtcertType == "03" || Global.pat.mdtrtcertType == "02")
                        {
                            if (hBus.JSCheckInfo(Global.Set.fZFY + "|" + Global.Set.fZHZFJE + "|" + Global.Set.fYBZFJE, out errMsg) != 0)
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "住院结算读卡验密失败！", errMsg).ToString();
                                return outParam;
                            }

                            joSettlementZ5["mdtrt_cert_type"] = Global.pat.mdtrtcertType;
                            joSettlementZ5["mdtrt_cert_no"] = Global.pat.mdtrtcertNO;
                        }

                        JObject joInChargeZ5 = new JObject();

                        joInChargeZ5.Add("data", joSettlementZ5);
                        JObject joChargeZ5Res = invoker.invokeCenterService("2304_B", JsonHelper.setCenterInpar("2304_B", joInChargeZ5));

                        if (JsonHelper.parseCenterRtnValue(joChargeZ5Res, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "结算失败", errMsg).ToString();
                            // After a failed settlement the discharge registration is cancelled
                            // through 2405. That call's result only overwrites errMsg, and the
                            // returned error is still the settlement failure.
                            cBus.cancleRegister("2405", out errMsg);
                            return outParam;
                        }



                        if (mIS.saveSettlement(joChargeZ5Res, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "结算成功，但云医保平台保存失败", errMsg).ToString();
                            return outParam;
                        }

                        // A detail-save failure does not stop the inpatient settlement. The error
                        // is logged and shown in a message box, and the flow goes on to HIS.
                        if (mIS.saveSettlementDetail(joChargeZ5Res, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "云医保平台保存结算明细失败", errMsg).ToString();
                            Variables.Global.writeLog(outParam);
                            System.Windows.Forms.MessageBox.Show(errMsg);
                        }

                        JObject joSettleInfoZ5 = JObject.Parse(JsonHelper.getDestValue(joChargeZ5Res, "output.setlinfo"));

                        // 返回医保结算信息
                        if (hIS.returnInpatSettlementInfo(joParam, joSettleInfoZ5, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "返回结算信息给HIS", errMsg).ToString();
                            return outParam;
                        }
                        else
                        {
                            JObject joJSOut = JObject.Parse(errMsg);

                            hBus.returnToFrontEndAfterSettlement(joChargeZ5Res, joJSOut, out errMsg);

                            outParam = JsonHelper.setIrisReturnValue(0, "结算成功", JObject.Parse(errMsg)).ToString();
                        }
                        break;

                    case "Z5C":


                        // Finds the platform settlement records for this admission and visit ID,
                        // newest first, so that Z5C can reverse by the platform's own settlement
                        // ID.
                        string sqlQSettZ5 = "SELECT * FROM  BS_MedInsuSettlement WHERE billType = 1 and Hospital_Dr="
                            + Variables.Global.inf.hospitalDr.ToString()
                            + " and Adm_Dr='" + Variables.Global.pat.adm_Dr.ToString() + "' and MdtrtID='"
                            + escapeSql(Variables.Global.pat.mdtrtID) + "' Order By ID DESC ";

                        JObject joQSettZ5 = new JObject();
                        joQSettZ5.Add("sqlStr", sqlQSettZ5);

                        JObject joResStt5 = mIS.QuerySettlementInfo(joQSettZ5);
                        Variables.Global.pat.insuplc_admdvs = JsonHelper.getDestValue(joResStt5, "result.data[0].insuplc_admdvs");
                        // This takes only the first row of the query result. Because the query is
                        // ordered by ID DESC, that row is the newest settlement for this admission
                        // and mdtrt ID. If no row is found, the value comes back empty and the
                        // comparison below reports a mismatch.
                        Variables.Global.pat.SettID_YBJSB = JsonHelper.getDestValue(joResStt5, "result.data[0].SettlementID");

                        //为了预防已经到中心退费成功，但HIS查询不到退费记录，需要查询平台的结算id,然后再用该结算ID进行退费，主要是为了防止HIS单边账现象。
                        if (Variables.Global.pat.settlID != Variables.Global.pat.SettID_YBJSB)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "Settlement 交易", "通过09010059服务获取到的SettlementID<" + Variables.Global.pat.settlID + ">与DLL通过SQL语句" + joQSettZ5 + ",获取到的SettlementID<" + Variables.Global.pat.SettID_YBJSB + ">不同,可能存在HIS单边账,请联系医保开发人员处理该笔结算记录！").ToString();
                        }

                        //更改为从医保平台查询到的结算ID
                        Variables.Global.pat.settlID = Variables.Global.pat.SettID_YBJSB;

                        // 先取消结算交易 
                        if (cBus.cancleSettlement("2305", out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "取消中心结算信息失败！", errMsg).ToString();
                            string sqlQSett1 = " SELECT * FROM  BS_MedInsuSettlement WHERE  ValidFlag = 0 AND BillType = -1 ";
                            sqlQSett1 += " AND Hospital_Dr=" + Variables.Global.inf.hospitalDr.ToString()
                                     + " AND Interface_Dr=" + Variables.Global.inf.interfaceDr.ToString();
                            sqlQSett1 += " AND SettlementID ='" + escapeSql(Variables.Global.pat.settlID) + "'";

                            JObject joQSett1 = new JObject();
                            joQSett1.Add("sqlStr", sqlQSett1);

                            JObject joResStt1 = mIS.QuerySettlementInfo(joQSett1);

                            JArray jaQ0 = JArray.Parse(JsonHelper.getDestValue(joResStt1, "result.data"));

                            // With exactly one reversed row the operator can force the HIS refund
                            // and get code 0. Declining keeps the -1 above, and any other count
                            // gives -1. HIS is not called on this path.
                            if (jaQ0.Count == 1)
                            {
                                if (DialogResult.Yes == MessageBox.Show("中心提示：" + errMsg
                                    , " 该费用在医保中心已成功退费但在HIS未成功退费，是否强制退HIS费用？ ", System.Windows.Forms.MessageBoxButtons.YesNo))
                                {
                                    outParam = JsonHelper.setExceptionJson(0, "该费用在医保中心已成功退费但在HIS未成功退费，收款员选择强制退HIS费用！", errMsg).ToString();
                                }
                            }
                            else
                            {
                                outParam = JsonHelper.setExceptionJson(-1, "取消中心结算(云医保平台未退费或未查询到退费记录)", errMsg).ToString();
                            }

                            return outParam;

                        }

                        // The center cancellation response supplies setl_id for the platform
                        // cancellation. That cancellation must succeed before anything else is
                        // undone.
                        string sSettlID1 = JsonHelper.getDestValue(JObject.Parse(errMsg), "output.setlinfo.setl_id");

                        // 取消平台的结算信息
                        if (mIS.cancleSettlement(sSettlID1, out errMsg) != 0) // 取消云平台结算信息
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "中心结算取消成功，医保平台结算信息取消失败！", errMsg).ToString();
                            return outParam;
                        }

                        // 先删除费用上传记录
                        if (cBus.cancleFeeUpload("2302", out errMsg) != 0)
                        {
                        }

                        if (mIS.deleteFee(out errMsg) != 0) // 删除医保平台费用
                        {
                        }

                        // 取消HIS的结算信息
                        if (hIS.cancleSettlementInfo(joParam, out errMsg) != 0)
                        {
                            outParam = JsonHelper.setExceptionJson(-1, "中心跟医保平台结算取消成功， 取消HIS结算信息失败！", errMsg).ToString();
                            return outParam;
                        }

                        // The discharge registration is cancelled last. Its failure returns code 0
                        // with a request to cancel it by hand, because the settlement is already
                        // reversed everywhere.
                        if (cBus.cancleRegister("2405", out errMsg) != 0) // 中心取消登记
                        {
                            outParam = JsonHelper.setExceptionJson(0, "中心，医保平台及HIS结算信息取消成功，取消出院登记失败！请手工取消出院登记！", errMsg).ToString();
                            return outParam;
                        }

                        outParam = JsonHelper.setIrisReturnValue(0, "取消结算成功", null).ToString();

                        break;

                    default:
                        outParam = JsonHelper.setExceptionJson(-1, "Settlement 交易", "传入的业务编码不对！").ToString();
                        return outParam;

                }

                return outParam;

            }
            catch (Exception ex)
            {
                outParam = JsonHelper.setExceptionJson(-1, "Settlement 交易", ex.Message).ToString();
                return outParam;
            }
            finally
            {
                Global.writeLog("Settlement 出参：" + JsonHelper.Compress(outParam));
            }


        }

        /// <summary>
        /// Opens maintenance and query forms chosen by businessType. A form closed without OK
        /// returns code -100 with a message naming the form. Otherwise the result is an empty
        /// string, except for Print, which returns a code 0 value.
        /// </summary>
        public string AgentFun(string InParam)
        {
            Global.writeLog("AgentFun 入参:" + JsonHelper.Compress(InParam));
            string errMsg;
            string outParam = "";


            try
            {
                if (parseInparam(InParam, out errMsg) != 0)
                {
                    outParam = JsonHelper.setExceptionJson(-1, "", errMsg).ToString();
                    return outParam;
                }

                if (init(InParam, out errMsg) != 0)
                {
                    outParam = errMsg;
                    return outParam;
                }

                switch (businessType)
                {
                    case "BasicData":
                        BasicData BD = new BasicData();

                        if (BD.ShowDialog() != DialogResult.OK)
                        {
                            outParam = JsonHelper.setExceptionJson(-100, "", "已退出基础数据维护界面").ToString();
                            return outParam;
                        }
                        break;

                    case "Exception":
                        HandleException HE = new HandleException();

                        if (HE.ShowDialog() != DialogResult.OK)
                        {
                            outParam = JsonHelper.setExceptionJson(-100, "", "已退出异常处理界面").ToString();
                            return outParam;
                        }
                        break;

                    case "CheckAndClearing":
                        Clearing CH = new Clearing();

                        if (CH.ShowDialog() != DialogResult.OK)
                        {
                            outParam = JsonHelper.setExceptionJson(-100, "", "已退出对账清算界面").ToString();
                            return outParam;
                        }
                        break;

                    case "Print":
                        SettlementBillPrint SP;
                        // Without insuAdmObj the print form is shown for the operator to use. With
                        // it, the form is built from that query and used without showing it,
                        // taking the row it marks as current.
                        string sAdmInfoObj = JsonHelper.getDestValue(joInParam, "insuAdmObj");

                        if (sAdmInfoObj == "")
                        {
                            SP = new SettlementBillPrint();
                            if (SP.ShowDialog() != DialogResult.OK)
                            {
                                outParam = JsonHelper.setExceptionJson(-100, "", "已退出打印界面").ToString();
                                return outParam;
                            }
                        }
                        else
                        {
                            JObject joQuerySettl = JObject.Parse(sAdmInfoObj);
                            SP = new SettlementBillPrint(joQuerySettl);
                            string sgroupid = JsonHelper.getDestValue((JObject)Global.curEvt.jaSession[0], "groupID");
                            string suserName = JsonHelper.getDestValue((JObject)Global.curEvt.jaSession[0], "userName");

                            // The grid's data source must be a DataTable with a current row. AdmID
                            // must be numeric, because it is parsed into Global.pat.adm_Dr before
                            // the update and print.
                            DataTable dt = (DataTable)SP.dgvSettlRecord.DataSource;
                            int k = SP.dgvSettlRecord.CurrentRow.Index;
                            string sAdmIDp = dt.Rows[k]["AdmID"].ToString();
                            string sPersIdp = dt.Rows[k]["PersonnelNO"].ToString();
                            string sMdtrtIdp = dt.Rows[k]["MdtrtID"].ToString();
                            string SSettlID = dt.Rows[k]["SettlementID"].ToString();

                            Variables.Global.pat.adm_Dr = int.Parse(sAdmIDp);

                            SP.UpdateMedInsuUploadData(sAdmIDp, sPersIdp, sMdtrtIdp, SSettlID);

                            // The print handler is called directly with null sender and arguments,
                            // so printing happens without the form being displayed.
                            SP.btnPrint_Click(null, null);
                        }
                        return JsonHelper.setIrisReturnValue(0, "", null).ToString();

                    case "Log":
                        // Log and RecordUpload only show the businessType text in a message box
                        // and return an empty string.
                        MessageBox.Show(businessType);

                        break;

                    case "RecordUpload":
                        MessageBox.Show(businessType);

                        break;

                    case "HospitalRegister":
                        HospitalRegister HR = new HospitalRegister();

                        if (HR.ShowDialog() != DialogResult.OK)
                        {
                            outParam = JsonHelper.setExceptionJson(-100, "", "已退出备案信息界面").ToString();
                            return outParam;
                        }
                        break;

                    case "MedInsuQuery":
                        MedInsuQuery MEQ = new MedInsuQuery();


                        if (MEQ.ShowDialog() != DialogResult.OK)
                        {
                            outParam = JsonHelper.setExceptionJson(-100, "", "已退出医保查询界面").ToString();
                            return outParam;
                        }
                        break;

                    case "PrescribeCirculation":
                        // The prescription form is opened with an empty string argument.
                        PrescriptionCirculation PC = new PrescriptionCirculation("");

                        if (PC.ShowDialog() != DialogResult.OK)
                        {
                            outParam = JsonHelper.setExceptionJson(-100, "", "已退出医保电子处方流转界面").ToString();
                            return outParam;
                        }
                        break;

                    default:
                        outParam = JsonHelper.setExceptionJson(-1, "AgentFun 交易", "传入的业务编码不对！").ToString();
                        return outParam;
                }

                return outParam;

            }
            catch (Exception ex)
            {
                outParam = JsonHelper.setExceptionJson(-1, "AgentFun 交易", ex.Message).ToString();
                return outParam;
            }
            finally
            {
                Global.writeLog("AgentFun 出参：" + JsonHelper.Compress(outParam));
            }

        }

        /// <summary>
        /// Downloads directories or dictionaries from the center. The first params element supplies
        /// funNO, which is the service code, and a data object, which is wrapped as { data: ... }
        /// before being sent. Any other businessType returns an empty string without error.
        /// </summary>
        public string Download(string InParam)
        {
            Global.writeLog("Download 入参:" + JsonHelper.Compress(InParam));
            string errMsg;
            string outParam = "";

            try
            {

                if (parseInparam(InParam, out errMsg) != 0)
                {
                    outParam = JsonHelper.setExceptionJson(-1, "", errMsg).ToString();
                    return outParam;
                }

                if (init(InParam, out errMsg) != 0)
                {
                    outParam = errMsg;
                    return outParam;
                }

                dynamic joInput = new JObject();

                // Only the data property is copied, so other properties of the first params
                // element are not sent.
                joInput.data = joParam["data"];

                string funNo = (string)joParam["funNO"];

                switch (businessType)
                {
                    case "DirectoryDownload":
                        // For DirectoryDownload the wrapped center input is built first and then
                        // handed to DownloadDirectory, which returns the result object that is
                        // turned into outParam.
                        outParam = JsonHelper.setCenterInpar(funNo, joInput.ToString());
                        outParam = hBus.DownloadDirectory(funNo, outParam).ToString();
                        break;

                    case "DictionayDownload":
                        // DictionayDownload, spelled as the host sends it, passes the wrapped
                        // input to downDictionary, which returns text directly.
                        outParam = hBus.downDictionary(JsonHelper.setCenterInpar(funNo, joInput.ToString()));
                        break;
                }

                return outParam;

            }
            catch (Exception ex)
            {
                outParam = JsonHelper.setExceptionJson(-100, "Download", ex.Message).ToString();
                return outParam;
            }
            finally
            {
                // This method logs its output without compressing it, unlike the other entry
                // points.
                Global.writeLog("Download 出参：" + outParam);
            }


        }

        /// <summary>
        /// Sends the request's first params element to the center service named by the top-level
        /// funNO, and returns the whole center response as data. Parsing comes before init here, so
        /// businessType and the 4101A fields are set when Init runs.
        /// </summary>
        public string PlatformDirectConnect(string InParam)
        {
            string errMsg;
            string outParam = "";

            try
            {
                Global.writeLog("PlatformDirectConnect 入参:" + JsonHelper.Compress(InParam));
                if (parseInparam(InParam, out errMsg) != 0)
                {
                    outParam = JsonHelper.setExceptionJson(-1, "", errMsg).ToString();
                    return outParam;
                }

                // businessType is also copied to the global variables, which the other entry
                // points do not do.
                Variables.Global.businessType = businessType;
                //平台直连时先进行云平台和HIS初始化
                string funNO = JsonHelper.getDestValue(joInParam, "funNO");

                // For 4101A the insured-area code is taken from params[0].setlinfo.hsorg and the
                // treatment area is fixed to "610199" before init. Other function codes leave both
                // values as they are.
                if (funNO == "4101A")
                {
                    Variables.Global.pat.insuplc_admdvs = JsonHelper.getDestValue(joInParam, "params[0].setlinfo.hsorg");
                    Variables.Global.pat.mdtrtarea_admvs = "610199";
                }

                if (init(InParam, out errMsg) != 0)
                {
                    outParam = errMsg;
                    return outParam;
                }

                // joParam is wrapped as it is for the requested service, without any field being
                // changed or added.
                JObject joAIORes = invoker.invokeCenterService(funNO, JsonHelper.setCenterInpar(funNO, joParam));
                if (JsonHelper.parseCenterRtnValue(joAIORes, out errMsg) != 0)
                {
                    outParam = JsonHelper.setExceptionJson(-1, "平台直连错误", errMsg).ToString();
                    return outParam;
                }

                // On success the center's full response is returned as the data of a code 0
                // result.
                outParam = JsonHelper.setIrisReturnValue(0, "", joAIORes).ToString();

                return outParam;

            }
            catch (Exception ex)
            {
                outParam = JsonHelper.setExceptionJson(-1, "PlatformDirectConnect 交易", ex.Message).ToString();
                return outParam;
            }
            finally
            {
                Global.writeLog("PlatformDirectConnect 出参：" + JsonHelper.Compress(outParam));
            }


        }

    }
}
