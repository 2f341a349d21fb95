#pragma warning disable 1591

namespace Ixmerix.SEO.FormViewUpdate.SEOServices {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void HelloWorldCompletedEventHandler(object sender, HelloWorldCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetUpdateContentCompletedEventHandler(object sender, GetUpdateContentCompletedEventArgs e);
}

#pragma warning restore 1591
