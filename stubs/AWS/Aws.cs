// Stand-in for the AWS SDK for Unity (Amazon, Amazon.S3, Amazon.CognitoIdentity, Amazon.Runtime):
// S3 objects are kept as files in a folder (<AWS_S3_PATH>/<bucket>/<key>; the setting AWS_S3_PATH defaults
// to S3 under the data folder), so what is put can be read back; the callbacks run on the main thread on
// the next frame.
using System;
using System.IO;
using UnityEngine;
using Amazon.Runtime;

namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");
        public string SystemName { get; private set; }
        private RegionEndpoint(string systemName) { SystemName = systemName; }
        public static RegionEndpoint GetBySystemName(string systemName) { return new RegionEndpoint(systemName); }
    }

    public static class AWSConfigs
    {
        public enum HttpClientOption { UnityWWW, UnityWebRequest }
        public static HttpClientOption HttpClient { get; set; }
    }

    public static class UnityInitializer
    {
        /// <summary>
        /// Does nothing in this stub; the real SDK's call sets up its main-thread dispatcher on the
        /// given GameObject.
        /// </summary>
        public static void AttachToGameObject(GameObject gameObject) { }
    }
}

namespace Amazon.Runtime
{
    public abstract class AWSCredentials { }

    public class AmazonServiceResult<TRequest, TResponse>
    {
        public TRequest Request { get; set; }
        public TResponse Response { get; set; }
        public Exception Exception { get; set; }
    }

    public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> result);
}

namespace Amazon.Runtime.Internal
{
    /// <summary>Runs the SDK's callbacks on the main thread; here the frame loop does that.</summary>
    public class CustomUnityMainThreadDispatcher : MonoBehaviour { }
}

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : AWSCredentials
    {
        public string IdentityPoolId { get; private set; }
        public RegionEndpoint Region { get; private set; }

        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            IdentityPoolId = identityPoolId;
            Region = region;
        }
    }
}

namespace Amazon.S3
{
    using Amazon.S3.Model;

    public enum S3CannedACL { Private }

    public interface IAmazonS3
    {
        void GetObjectAsync(string bucketName, string key, AmazonServiceCallback<GetObjectRequest, GetObjectResponse> callback);
        void PutObjectAsync(PutObjectRequest request, AmazonServiceCallback<PutObjectRequest, PutObjectResponse> callback);
        void GetObjectMetadataAsync(string bucketName, string key, AmazonServiceCallback<GetObjectMetadataRequest, GetObjectMetadataResponse> callback);
    }

    public class AmazonS3Client : IAmazonS3
    {
        /// <summary>
        /// Credentials and region are ignored in this stub, unlike the real client, which signs
        /// each request with them and sends it to that region.
        /// </summary>
        public AmazonS3Client(AWSCredentials credentials, RegionEndpoint region) { }

        private static string PathOf(string bucketName, string key)
        {
            var root = Environment.GetEnvironmentVariable("AWS_S3_PATH");
            return Path.Combine(string.IsNullOrEmpty(root) ? Path.Combine(Application.persistentDataPath, "S3") : root, bucketName ?? "", key);
        }

        private static void Answer<TRequest, TResponse>(TRequest request, AmazonServiceCallback<TRequest, TResponse> callback, Func<TResponse> work) where TResponse : new()
        {
            var result = new AmazonServiceResult<TRequest, TResponse> { Request = request };
            try { result.Response = work(); }
            catch (Exception e) { result.Exception = e; result.Response = new TResponse(); }
            EngineLoop.Post(() => callback(result));
        }

        public void GetObjectAsync(string bucketName, string key, AmazonServiceCallback<GetObjectRequest, GetObjectResponse> callback)
        {
            Answer(new GetObjectRequest { BucketName = bucketName, Key = key }, callback,
                () => new GetObjectResponse { ResponseStream = new MemoryStream(File.ReadAllBytes(PathOf(bucketName, key))) });
        }

        public void PutObjectAsync(PutObjectRequest request, AmazonServiceCallback<PutObjectRequest, PutObjectResponse> callback)
        {
            // CannedACL is ignored in this stub; the real client sends it with the upload.
            Answer(request, callback, () =>
            {
                var path = PathOf(request.BucketName, request.Key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var file = File.Create(path)) request.InputStream.CopyTo(file);
                request.InputStream.Dispose();
                return new PutObjectResponse();
            });
        }

        public void GetObjectMetadataAsync(string bucketName, string key, AmazonServiceCallback<GetObjectMetadataRequest, GetObjectMetadataResponse> callback)
        {
            Answer(new GetObjectMetadataRequest { BucketName = bucketName, Key = key }, callback, () =>
            {
                var info = new FileInfo(PathOf(bucketName, key));
                // A missing key fails with FileNotFoundException in this stub; the real client
                // reports an AmazonS3Exception.
                if (!info.Exists) throw new FileNotFoundException("NoSuchKey", key);
                return new GetObjectMetadataResponse { LastModified = info.LastWriteTime, Headers = new HeadersCollection { ContentLength = info.Length } };
            });
        }
    }
}

namespace Amazon.S3.Model
{
    public class GetObjectRequest { public string BucketName; public string Key; }
    public class GetObjectResponse { public Stream ResponseStream { get; set; } }

    public class PutObjectRequest
    {
        public string BucketName { get; set; }
        public string Key { get; set; }
        public Stream InputStream { get; set; }
        public S3CannedACL CannedACL { get; set; }
    }
    public class PutObjectResponse { }

    public class GetObjectMetadataRequest { public string BucketName; public string Key; }
    public class HeadersCollection { public long ContentLength { get; set; } }
    public class GetObjectMetadataResponse
    {
        public DateTime LastModified { get; set; }
        public HeadersCollection Headers { get; set; }
    }
}
