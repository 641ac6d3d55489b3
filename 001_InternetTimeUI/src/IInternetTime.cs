[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="IInternetTime")]
public interface IInternetTime {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IInternetTime/GetInfoRecord", ReplyAction="http://tempuri.org/IInternetTime/GetInfoRecordResponse")]
    byte[] GetInfoRecord(string info);
}
