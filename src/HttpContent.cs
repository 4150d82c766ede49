using CI.HttpClient;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// The body is serialized once in the constructor and kept in _content, so later changes to the
/// object are not sent.
/// </summary>
public class HttpContent<T> : IHttpContent where T : IObjectToJson
{
    /// <summary>
    /// The header's name; the constructors supply its media type, application/json unless one is
    /// given.
    /// </summary>
    protected const string CONTENT_TYPE_KEY = "Content-Type";


    protected readonly byte[] _content;

    /// <summary>
    ///    Header信息
    /// </summary>
    public virtual IDictionary<string, string> Headers { get; set; }

    /// <summary>
    /// 编码encoding 传入UTF-8
    /// </summary>
    /// <param name="content"></param>
    protected HttpContent(T content) : this(content, Encoding.UTF8)
    {
    }

    /// <summary>
    /// 编码encoding 传入UTF-8
    /// mediaType  默认为 application/json
    /// </summary>
    /// <param name="content"></param>
    /// <param name="encoding"></param>
    protected HttpContent(T content, Encoding encoding) : this(content, encoding, HTTPTokens.contentType_Value)
    {

    }

    /// <summary>
    ///     初始化HttpContent,把传入的object到json的转换结果保存到_content
    /// </summary>
    /// <param name="content">要序列化的对象</param>
    /// <param name="encoding">编码，传入UTF-8</param>
    /// <param name="mediaType">mediaType  Content-Type</param>
    protected HttpContent(T content, Encoding encoding, string mediaType)
    {
        // Headers must exist before ContentSerialize, because overrides add headers while
        // serializing. With UTF8 and application/json the value is "application/json;
        // charset=utf-8".
        Headers = new Dictionary<string, string> { { CONTENT_TYPE_KEY, mediaType + "; charset=" + encoding.WebName } };
        // This is a virtual call from the constructor, so an override runs before the subclass
        // constructor body and must not rely on subclass fields.
        _content = ContentSerialize(encoding, content);
    }

    /// <summary>
    ///  默认使用的序列化方式，序列化为字符串转为字节
    /// </summary>
    /// <param name="encoding"></param>
    /// <param name="content"></param>
    /// <returns></returns>
    protected virtual byte[] ContentSerialize(Encoding encoding, IObjectToJson content)
    {
        return encoding.GetBytes(content.Json);
    }

    /// <summary>
    /// 读取方式，一次性读取
    /// </summary>
    public virtual ContentReadAction ContentReadAction
    {
        get { return ContentReadAction.Single; }
    }

    protected long ContentLength => GetContentLength();

    /// <summary>
    /// 返回字节码
    /// </summary>
    /// <returns>Content length.</returns>
    public virtual long GetContentLength()
    {
        return _content.Length;
    }

    /// <summary>
    /// 默认的setting 输入的数据编码方式，
    /// </summary>
    /// <returns>Content type.</returns>
    public virtual string GetContentType()
    {
        // If the header has been removed, this returns an empty string.
        return Headers.ContainsKey(CONTENT_TYPE_KEY) ? Headers[CONTENT_TYPE_KEY] : string.Empty;
    }
    /// <summary>
    /// 将数据转为数据流
    /// </summary>
    /// <returns></returns>
    public virtual Stream ReadAsStream()
    {
        // Each call wraps the same buffer in a new stream, so every read starts at position zero.
        return new MemoryStream(_content);
    }
}
