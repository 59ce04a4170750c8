namespace Bluetooth_Manager_Reloaded.ElnovikReports {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void NewErrorCompletedEventHandler(object sender, NewErrorCompletedEventArgs e);
}
