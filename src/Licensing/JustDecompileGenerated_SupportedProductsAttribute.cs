/*
 * Decides whether the current call chain comes from a supported product, using identifier patterns
 * kept in one shared static dictionary. A fixed list is written in with the value true, and each
 * instance of this attribute on the assembly adds its own identifiers with the value false.
 * IsAuthorized loads that dictionary, then walks the current stack and accepts as soon as any
 * frame's assembly full name matches a pattern under ProductSupported's rules. Frames from this
 * very assembly only count against patterns marked true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

#nullable disable
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
/// <summary>
///Indicates products that are supported with this assembly.
///</summary>
internal sealed class LicensedAssemblyAttribute : Attribute
{
  /// <summary>
  /// Runs when reflection instantiates the attribute inside ReadAllProducts. The indexer
  /// overwrites, so an identifier that is also in the fixed list ends up false.
  /// </summary>
  public LicensedAssemblyAttribute(params string[] productIdentifiers)
  {
    foreach (string productIdentifier in productIdentifiers)
      LicensedAssemblyAttribute.s_thisProducts[productIdentifier] = false;
  }

  /// <summary>
  /// Another name for s_products; both refer to the same dictionary.
  /// </summary>
  private static IDictionary<string, bool> s_thisProducts
  {
    get => LicensedAssemblyAttribute.s_products;
  }

  internal static bool IsAuthorized()
  {
    // Order matters: the fixed entries go in as true first, and the attribute constructors that
    // run inside ReadAllProducts can then overwrite equal keys with false.
    LicensedAssemblyAttribute.ReadSetProducts();
    LicensedAssemblyAttribute.ReadAllProducts();
    // s_allProducts stays null when the assembly carries no such attribute or the dictionary is
    // empty, and then nothing can match.
    if (LicensedAssemblyAttribute.s_allProducts == null || LicensedAssemblyAttribute.s_allProducts.Count == 0)
      return false;
    string qualifiedName = Assembly.GetExecutingAssembly().FullName;
    if (string.IsNullOrEmpty(qualifiedName))
      return false;
    // A full name without "PublicKeyToken=" yields null here, which refuses authorization.
    string thisAssemblyToken = LicensedAssemblyAttribute.GetPublicKeyToken(qualifiedName);
    if (string.IsNullOrEmpty(thisAssemblyToken))
      return false;
    // The trace starts at this method, so its frames cover IsAuthorized and every caller above it.
    StackFrame[] frames = new StackTrace().GetFrames();
    if (frames == null || frames.Length == 0)
      return false;
    return ((IEnumerable<StackFrame>) frames).Any<StackFrame>((Func<StackFrame, bool>) (stackFrame => LicensedAssemblyAttribute.MatchingThisProductExists(stackFrame, qualifiedName, thisAssemblyToken)));
  }

  private static void ReadSetProducts()
  {
    // While s_allProducts is still null, each IsAuthorized call repeats this loading; writing the
    // same keys again leaves the same content.
    if (LicensedAssemblyAttribute.s_allProducts != null)
      return;
    foreach (string setProduct in LicensedAssemblyAttribute.s_setProducts)
      LicensedAssemblyAttribute.s_thisProducts[setProduct] = true;
  }

  private static void ReadAllProducts()
  {
    if (LicensedAssemblyAttribute.s_allProducts != null)
      return;
    LicensedAssemblyAttribute[] customAttributes = (LicensedAssemblyAttribute[]) null;
    try
    {
      // Any exception while reading the attributes is swallowed and leaves null, so no products
      // are published.
      customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof (LicensedAssemblyAttribute), false) as LicensedAssemblyAttribute[];
    }
    catch
    {
    }
    if (customAttributes == null || customAttributes.Length == 0 || LicensedAssemblyAttribute.s_thisProducts.Count == 0)
      return;
    // Publishes the shared dictionary itself, so s_allProducts and s_products then hold the same
    // entries.
    LicensedAssemblyAttribute.s_allProducts = LicensedAssemblyAttribute.s_thisProducts;
  }

  private static bool MatchingThisProductExists(StackFrame stackFrame, string thisAssemblyQualifiedName, string thisAssemblyToken)
  {
    string stackFrameAssemblyQualifiedName = LicensedAssemblyAttribute.GetAssemblyQualifiedName(stackFrame);
    if (string.IsNullOrEmpty(stackFrameAssemblyQualifiedName))
      return false;
    string assemblyToken = LicensedAssemblyAttribute.GetPublicKeyToken(stackFrameAssemblyQualifiedName);
    if (string.IsNullOrEmpty(assemblyToken))
      return false;
    // Both comparisons must hold; because the token is a suffix of the full name, equal names also
    // give equal tokens.
    bool isThisAssembly = string.Equals(stackFrameAssemblyQualifiedName, thisAssemblyQualifiedName) && string.Equals(assemblyToken, thisAssemblyToken);
    return ((IEnumerable<KeyValuePair<string, bool>>) LicensedAssemblyAttribute.s_allProducts).Any<KeyValuePair<string, bool>>((Func<KeyValuePair<string, bool>, bool>) (token => LicensedAssemblyAttribute.ProductSupported(token.Key, stackFrameAssemblyQualifiedName, isThisAssembly, token.Value)));
  }

  private static string GetAssemblyQualifiedName(StackFrame stackFrame)
  {
    try
    {
      MethodBase method = stackFrame.GetMethod();
      if ((object) method == null)
        return (string) null;
      Type reflectedType = method.ReflectedType;
      if ((object) reflectedType == null)
        return (string) null;
      Assembly assembly = reflectedType.Assembly;
      return (object) assembly == null ? (string) null : assembly.FullName;
    }
    catch
    {
    }
    return (string) null;
  }

  private static string GetPublicKeyToken(string assemblyQualifiedName)
  {
    int num = assemblyQualifiedName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
    return num != -1 ? assemblyQualifiedName.Substring(num) : (string) null;
  }

  private static bool ProductSupported(string products, string qualifiedName, bool isThisAssembly, bool isSetProduct)
  {
    // A frame from this assembly can only match patterns whose value is true, that is, entries
    // from the fixed list that no attribute overwrote.
    if (isThisAssembly && !isSetProduct)
      return false;
    string[] strArray = products.Split(new char[1]{ ';'});
    if (strArray == null && strArray.Length == 0)
      return false;
    int startIndex = 0;
    foreach (string str in strArray)
    {
      startIndex = qualifiedName.IndexOf(str, startIndex, StringComparison.OrdinalIgnoreCase);
      if (startIndex == -1)
        break;
      startIndex += str.Length;
    }
    return startIndex >= 0;
  }

  /// <summary>
  /// Each entry is a list of fragments separated by ';', matched in order by ProductSupported.
  /// </summary>
  private static readonly List<string> s_setProducts = new List<string>()
  {
    "FarPoint.Win.Spread;PublicKeyToken=327c3516b1b18457",
    "FarPoint.Win.Spread;PublicKeyToken=a5fa960294d899e7",
    "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=327c3516b1b18457",
    "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=a5fa960294d899e7",
    "GrapeCity.Win.Spread;PublicKeyToken=327c3516b1b18457",
    "GrapeCity.Win.Spread;PublicKeyToken=a5fa960294d899e7",
    "FarPoint.SpreadDesigner;PublicKeyToken=327c3516b1b18457",
    "FarPoint.SpreadDesigner;PublicKeyToken=a5fa960294d899e7"
  };

  private static IDictionary<string, bool> s_allProducts = null;

  private static readonly IDictionary<string, bool> s_products = new Dictionary<string, bool>();
}
