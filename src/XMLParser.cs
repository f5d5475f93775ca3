/// <summary>
/// XML解析器（AppStart 只以 typeof 引用）
/// </summary>
public class XMLParser
{
}
