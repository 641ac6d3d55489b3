[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="IInternetTime")]
public interface IInternetTime {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IInternetTime/GetInfoRecord", ReplyAction="http://tempuri.org/IInternetTime/GetInfoRecordResponse")]
    byte[] GetInfoRecord(string info);
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public partial class InternetTimeClient : System.ServiceModel.ClientBase<IInternetTime>, IInternetTime {
    
    public InternetTimeClient() {
    }
    
    public byte[] GetInfoRecord(string info) {
        return base.Channel.GetInfoRecord(info);
    }
}
