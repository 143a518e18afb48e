/*
 * Each of the eight entry points takes and returns one string, so any structure in them is agreed
 * outside this interface.
 */
namespace DordaVik
{
    /// <summary>
    /// HIS 调用医保插件的接口
    /// </summary>
    public interface IInsuBusiness
    {
        string Init(string InParam);
        string GetPatientInfo(string InParam);
        string Register(string InParam);
        string FeeUpload(string InParam);
        string Settlement(string InParam);
        string AgentFun(string InParam);
        string Download(string InParam);
        string PlatformDirectConnect(string InParam);
    }
}
