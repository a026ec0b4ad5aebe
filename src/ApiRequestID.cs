/// <summary>
/// Lists four HTTP methods: GET, POST, PATCH and DELETE.
/// </summary>
public enum ApiRequestID
{
    GET,
    POST,
    PATCH,
    DELETE
}
