#!/usr/bin/env python3
# Stand-in for the S3-style storage server that CyleLin talks to. It is written from this client's
# own requests (the job classes in src/) and from the parsers that read the replies; it is no copy
# of any published server. Every query, header and element name is the client's hidden-string
# token ("s" + id, as src/ResourceLoader.cs returns it); the id of each one says which client
# class sends or reads it. Signatures are NOT verified: the signing headers are accepted and
# ignored. Buckets and objects live on disk under --root, so what one command writes the next
# one reads; every bucket keeps its object versions (a delete leaves a delete marker). Where the
# client's reader of a reply is not written yet, the names chosen here are listed below.
# Listens on 127.0.0.1 only.
#   python3 stubs/s3stub.py --port N --root DIR
import argparse, email.utils, hashlib, json, os, re, shutil, threading, time
import urllib.parse, xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

def T(*ids): return {"s%d" % i for i in ids}

# Request names, by the class that sends them.
# Method tokens passed to SendRequest: FileDownloadBase, HttpFetchOperation, RemoteSettingsFetch.
METHOD = {"s64618": "PUT", "s49211": "HEAD", "s71261": "GET"}
# upload id: EntryListFetcher, ConnectionChecker, ChannelSync, SharedDownload, and the completes of both
UPLOAD_ID = T(51419, 51102, 49611, 65274, 62078, 62587)
PART_NO = T(49726, 65271)                 # ChannelSync, SharedDownload
PART_MARKER = T(51060)                    # EntryListFetcher
PREFIX = T(42342, 65922)                  # PagedFetchCommand, CrawlJob
DELIM = T(42316, 65646)                   # PagedFetchCommand, CrawlJob
MARKER = T(42326, 42321, 57885, 65933)    # PagedFetchCommand (marker, cursor), ListFetchCommand, CrawlJob
VID_MARKER = T(65648)                     # CrawlJob
MAX_KEYS = T(42337)                       # PagedFetchCommand
VERSION_ID = set()                        # the version (JobBase.VersionId) param: no job sends it yet
PARAMS = UPLOAD_ID | PART_NO | PART_MARKER | PREFIX | DELIM | MARKER | VID_MARKER | MAX_KEYS | VERSION_ID \
    | T(58097)                            # and ListFetchCommand's 58097 (value 58085)
# sub-resources: SegmentDownload, CrawlJob, XmlValueRead, ContentRequest, RemoteSettingsFetch
SUB_UPLOADS, SUB_VERSIONS, SUB_LOCATION = "s51598", "s65949", "s55304"
SUB_ACL, SUB_TAGGING = "s65444", "s71272"
COPY_SOURCE = T(49584, 59392)             # ChannelSync, TransferJobBase
COPY_RANGE = T(49748)                     # ChannelSync (its value "s49740" carries no range yet)
TAG_HEADER = T(78289, 51641)              # LocalCopyTask, SegmentDownload: SettingPairSet.ToJoinedText
TAG_SEP, TAG_EQ = ("&", "s68349"), ("=", "s71560")
VERSION_LABEL = ("s67452",)               # SessionToken.PrefixedLabel, appended to a copy source
NOT_STORED = {"host", "content-length", "connection", "expect", "accept-encoding", "user-agent",
              "range", "transfer-encoding", "authorization"}
# "Not configured" error codes that a bucket sub-resource reader tolerates.
NOT_CONFIGURED = {"s52902": "s52884", "s55236": "s55240", "s54944": "s54093", "s42027": "s42009",
                  "s49207": "s49188"}    # DownloadFlagsTask, DefaultBucketEncryptionNode x3, TagLoadStep

# Reply names, by the class that reads them.
H_ETAG = ("s60138", "s64692")   # HttpResponseData (head), FileDownloadBase (put, part)
H_MODIFIED, H_TYPE = "s60015", "s60092"  # HttpResponseData
# SessionToken.FromXml
OBJ = dict(key="s67419", etag="s67399", modified="s67391", size="s67329", cls="s67336")
VERS = dict(more="s66237", name="s66063", prefix="s66294", kmark="s66289", vmark="s66281", nextkey="s66279",
            nextvid="s66265", maxkeys="s66229", version="s66209", marker="s66217")  # Manifest.FromXml
PARTS = dict(bucket="s68238", key="s67962", upload="s67942", cls="s67738", marker="s67727", next="s67424",
             maxparts="s81078", more="s77579", part="s77093", no="s77102", modified="s77284", etag="s77222",
             size="s77192")   # ItemSet.Load, ItemRecord2.FromXml
COPY_ETAG = "s49701"            # ChannelSync (the copy reply)
TAGS, TAG, TAG_K, TAG_V = "s68278", "s71594", "s71286", "s71282"   # SettingPairSet.FromXml, SettingPair
ACL_OWNER, ACL_LIST = "s43347", "s43318"  # ConditionSet.Parse
# ItemCollection.CheckXml
DEL = dict(root="s47934", done="s48078", key="s48072", vid="s48052", mark="s48058", code="s48047")
NO_UPLOAD, NO_KEY = "s64875", "s64971"   # codes compared by ConnectionChecker, ItemVerifier
# Replies whose client reader is not written yet (FetchState, PageResult, ConfigSource,
# SyncSession.ReadNodeText, the error reader of JobBase): the names below are this stub's choice,
# each taken from the client's token for the same thing elsewhere; the readers must use them.
LIST = dict(entry="s66209", prefix="s42316", more="s66237", next="s42326")
BUCKETS = dict(entry="s68238", name="s66063", created="s67391", region="s55304", next="s57885")
VER_ID, LATEST = "s48052", "s12674"   # DuplicateReportCommand prints 12674 for IsPrimary
UPLOAD_REPLY = dict(bucket="s68238", key="s67962", upload="s67942")
ERR = dict(root="s47570", code="s48047", message="s48058", resource="s48072")
# codes no client class compares, taken from WorkerPool.IsExcludedHost
NO_BUCKET, BAD_PART, BAD_RANGE, BAD_BODY = "s66702", "s66403", "s66409", "s66394"

LOCK = threading.RLock()
ROOT = "."

class Fail(Exception):
    def __init__(self, status, code, res=""): self.status, self.code, self.res = status, code, res

def iso(t): return time.strftime("%Y-%m-%dT%H:%M:%S.000Z", time.gmtime(t))
def newid(): return "%020d" % time.time_ns()
def rjson(p): return json.load(open(p))
def wjson(p, v): json.dump(v, open(p, "w"))
def bdir(b): return os.path.join(ROOT, "b" + urllib.parse.quote(b, safe=""))
def kdir(b, k): return os.path.join(bdir(b), "k" + urllib.parse.quote(k, safe=""))
def udir(b, u): return os.path.join(bdir(b), ".uploads", urllib.parse.quote(u, safe=""))
def bfile(b): return os.path.join(bdir(b), ".bucket.json")
def etags(etag): return {n: etag for n in H_ETAG}

def doc(e): return b'<?xml version="1.0" encoding="UTF-8"?>' + ET.tostring(e)
def xml(root, *children, **fields): return doc(el(root, *children, **fields))

def el(name, *children, **fields):
    e = ET.Element(name)
    for k, v in fields.items():
        if v is not None: ET.SubElement(e, k).text = str(v)
    for c in children: e.append(c)
    return e

def fields(m, **kv): return {m[k]: v for k, v in kv.items()}

def need_bucket(b):
    if not os.path.isdir(bdir(b)): raise Fail(404, NO_BUCKET, b)
    return rjson(bfile(b))

def versions(b, k):
    d = kdir(b, k)
    if not os.path.isdir(d): return []
    return sorted((rjson(os.path.join(d, f)) for f in os.listdir(d) if f.endswith(".json")),
                  key=lambda v: v["vid"])

def current(b, k, vid=None):
    vs = [v for v in versions(b, k) if vid is None or v["vid"] == vid]
    if not vs or vs[-1].get("marker"): raise Fail(404, NO_KEY, k)
    return vs[-1]

def keys(b):
    return sorted(urllib.parse.unquote(f[1:]) for f in os.listdir(bdir(b)) if f.startswith("k"))

def store(b, k, data, headers, extra=None):
    os.makedirs(kdir(b, k), exist_ok=True)
    v = dict(vid=newid(), key=k, size=len(data), etag=hashlib.md5(data).hexdigest(), time=time.time(),
             headers=headers, **(extra or {}))
    if v.get("marker") is None: open(os.path.join(kdir(b, k), v["vid"] + ".bin"), "wb").write(data)
    wjson(os.path.join(kdir(b, k), v["vid"] + ".json"), v)
    return v

def read(b, v): return open(os.path.join(kdir(b, v["key"]), v["vid"] + ".bin"), "rb").read()

def page(names, q, key_of):
    """Key-sorted names after the marker, rolled up at the delimiter; returns (items, prefixes, next)."""
    prefix, delim, marker = q.get("prefix", ""), q.get("delim", ""), q.get("marker", "")
    limit = int(q.get("max") or 1000)
    items, prefixes, last = [], [], None
    for n in names:
        k = key_of(n)
        if not k.startswith(prefix) or k <= marker: continue
        cut = k.find(delim, len(prefix)) if delim else -1
        p = k[:cut + len(delim)] if cut >= 0 else None
        if p is not None and (p == last or p <= marker): continue
        if len(items) + len(prefixes) >= limit: return items, prefixes, last
        if p is not None: prefixes.append(p)
        else: items.append(n)
        last = p or k
    return items, prefixes, None

class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def __getattr__(self, name):  # the client may send its own method tokens
        if name.startswith("do_"): return self.handle_request
        raise AttributeError(name)

    def log_message(self, *a): pass

    def reply(self, status, body=b"", headers=None, length=None):
        self.send_response(status)
        for k, v in (headers or {}).items(): self.send_header(k, v)
        self.send_header("Content-Length", str(len(body) if length is None else length))
        self.end_headers()
        if self.command != "HEAD": self.wfile.write(body)

    def handle_request(self):
        self.verb = METHOD.get(self.command, self.command.upper())
        url = urllib.parse.urlsplit(self.path)
        self.q = dict(urllib.parse.parse_qsl(url.query, keep_blank_values=True))
        self.body = b""
        if "chunked" in (self.headers.get("Transfer-Encoding") or ""):
            while True:
                n = int(self.rfile.readline().split(b";")[0], 16)
                self.body += self.rfile.read(n); self.rfile.readline()
                if not n: break
        else: self.body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        path = urllib.parse.unquote(url.path)[1:]
        host = (self.headers.get("Host") or "").split(":")[0]
        base = next((h for h in ("localhost", "127.0.0.1") if host.endswith("." + h)), None)
        bucket, key = (host[:-len(base) - 1], path) if base else (path.split("/", 1) + [""])[:2]
        try:
            with LOCK: self.route(bucket, key)
        except Fail as f:
            self.reply(f.status, xml(ERR["root"], **fields(ERR, code=f.code, message=f.code, resource=f.res)))

    def arg(self, names): return next((self.q[n] for n in names if n in self.q), None)
    def header(self, names): return next((v for k, v in self.headers.items() if k.lower() in names), None)
    def sub(self): return next((k for k, v in self.q.items() if v == "" and k not in PARAMS), None)

    def stored_headers(self):
        skip = NOT_STORED | COPY_SOURCE | COPY_RANGE
        return {k.lower(): v for k, v in self.headers.items() if k.lower() not in skip}

    def route(self, b, k):
        v, sub, upload = self.verb, self.sub(), self.arg(UPLOAD_ID)
        if not b: return self.list_buckets()
        if not k:
            if v == "PUT" and not sub: return self.create_bucket(b)
            bucket = need_bucket(b)
            if v == "POST" and self.body: return self.batch_delete(b)
            if v == "HEAD": return self.reply(200)
            if sub == SUB_VERSIONS: return self.list_versions(b)
            if sub == SUB_LOCATION: return self.reply(200, xml_text(SUB_LOCATION, bucket["location"]))
            if sub == SUB_ACL: return self.reply(200, xml(SUB_ACL, el(ACL_OWNER), el(ACL_LIST)))
            if sub: return self.bucket_config(b, bucket, sub)
            if v == "GET": return self.list_objects(b)
            raise Fail(400, BAD_BODY, b)
        need_bucket(b)
        if sub == SUB_UPLOADS and v != "GET": return self.initiate(b, k)
        if upload is not None:
            if self.arg(PART_NO) is not None: return self.upload_part(b, k, upload)
            if v == "GET": return self.list_parts(b, k, upload)
            if v == "DELETE": return self.abort(b, k, upload)
            return self.complete(b, k, upload)
        if sub == SUB_TAGGING: return self.tagging(b, k)
        if sub == SUB_ACL:
            current(b, k, self.arg(VERSION_ID))
            return self.reply(200, xml(SUB_ACL, el(ACL_OWNER), el(ACL_LIST)))
        if v == "PUT" and self.header(COPY_SOURCE): return self.copy(b, k)
        if v == "PUT": return self.put(b, k)
        if v in ("GET", "HEAD"): return self.get(b, k)
        if v == "DELETE": return self.delete(b, k)
        raise Fail(400, BAD_BODY, k)

    # Buckets: ListFetchCommand, ObjectSyncCommand, DeleteTask and the sub-resource steps, XmlValueRead.
    def list_buckets(self):
        names = sorted(urllib.parse.unquote(f[1:]) for f in os.listdir(ROOT) if f.startswith("b"))
        items, _, nxt = page(names, {"marker": self.arg(T(57885)) or ""}, lambda n: n)
        entries = [el(BUCKETS["entry"], **fields(BUCKETS, name=n, created=iso(info["created"]), region=info["location"]))
                   for n in items for info in [need_bucket(n)]]
        self.reply(200, xml("s59877", *entries, **fields(BUCKETS, next=nxt)))

    def create_bucket(self, b):
        if os.path.isdir(bdir(b)): return self.reply(200)
        try: loc = "".join(ET.fromstring(self.body).itertext()).strip() if self.body else ""
        except ET.ParseError: loc = self.body.decode("utf-8", "replace").strip()
        os.makedirs(bdir(b))
        wjson(bfile(b), dict(created=time.time(), location=loc, config={}))
        self.reply(200)

    def bucket_config(self, b, bucket, sub):
        cfg = bucket["config"]
        if self.verb == "GET":
            if sub in cfg: return self.reply(200, cfg[sub].encode())
            if sub in NOT_CONFIGURED: raise Fail(404, NOT_CONFIGURED[sub], b)
            return self.reply(200, xml(sub))
        if self.verb == "DELETE": cfg.pop(sub, None)
        else: cfg[sub] = self.body.decode("utf-8", "replace")
        wjson(bfile(b), bucket)
        self.reply(204 if self.verb == "DELETE" else 200)

    # Object listings: PagedFetchCommand (FetchState, SessionToken.FromXml), CrawlJob (Manifest).
    def obj_fields(self, v):
        cls = v["headers"].get("s78325")  # LocalCopyTask's storage class header
        return fields(OBJ, key=v["key"], etag=v["etag"], modified=iso(v["time"]), size=v["size"], cls=cls)

    def list_objects(self, b):
        q = dict(prefix=self.arg(PREFIX) or "", delim=self.arg(DELIM) or "", marker=self.arg(MARKER) or "",
                 max=self.arg(MAX_KEYS) or "1000")
        live = [(k, v) for k in keys(b) for v in [current_or_none(b, k)] if v]
        items, prefixes, nxt = page(live, q, lambda kv: kv[0])
        out = [el(LIST["entry"], **self.obj_fields(v)) for _, v in items]
        out += [el(LIST["prefix"], **{OBJ["key"]: p}) for p in prefixes]
        self.reply(200, xml("s42342", *out, **fields(LIST, more="true" if nxt else "false", next=nxt)))

    def list_versions(self, b):
        q = dict(prefix=self.arg(PREFIX) or "", delim=self.arg(DELIM) or "", marker=self.arg(MARKER) or "",
                 vmark=self.arg(VID_MARKER) or "", max="1000")
        m, vm = q.pop("marker"), q["vmark"]  # after the key marker, or after its version marker
        vs = {k: versions(b, k) for k in keys(b)}
        allv = [(k, v) for k in vs if k > m or (k == m and vm) for v in reversed(vs[k]) if k != m or v["vid"] < vm]
        items, prefixes, nxt = page(allv, dict(q, marker=""), lambda kv: kv[0])
        out = []
        for k, v in items:
            f = self.obj_fields(v) if not v.get("marker") else fields(OBJ, key=k, modified=iso(v["time"]))
            newest = v["vid"] == vs[k][-1]["vid"]
            out.append(el(VERS["marker" if v.get("marker") else "version"], **f,
                          **{VER_ID: v["vid"], LATEST: "true" if newest else "false"}))
        out += [el(LIST["prefix"], **{OBJ["key"]: p}) for p in prefixes]
        last = items[-1] if nxt and items else ("", {"vid": None})
        self.reply(200, xml(SUB_VERSIONS, *out, **fields(VERS, name=b, prefix=q["prefix"], kmark=m,
                   vmark=vm, maxkeys=1000, more="true" if nxt else "false", nextkey=nxt and last[0] or nxt,
                   nextvid=last[1]["vid"])))

    # Objects: FileDownloadBase (put), HttpFetchOperation/HttpResponseData (head), ItemCommand (delete),
    # ItemCollection (batch delete), TransferJobBase/DirectCopyJob (copy), RemoteSettingsFetch (tags).
    def object_headers(self, v):
        h = dict(v["headers"])
        h.update(etags(v["etag"]))
        h[H_MODIFIED] = email.utils.formatdate(v["time"], usegmt=True)
        stored = v["headers"]  # SegmentDownload's content type, else the HTTP one
        h[H_TYPE] = stored.get("s64184") or stored.get("content-type") or "application/octet-stream"
        return h

    def put(self, b, k):
        v = store(b, k, self.body, self.stored_headers())
        self.reply(200, b"", etags(v["etag"]))

    def get(self, b, k):
        v = current(b, k, self.arg(VERSION_ID))
        h, data = self.object_headers(v), read(b, v) if self.command != "HEAD" else b""
        rng = re.match(r"bytes=(\d*)-(\d*)$", self.headers.get("Range") or "")
        if not rng: return self.reply(200, data, h, v["size"])
        lo, hi = rng.groups()
        n = v["size"]
        lo, hi = (int(lo), min(int(hi or n - 1), n - 1)) if lo else (max(n - int(hi), 0), n - 1)
        if lo > hi: raise Fail(416, BAD_RANGE, k)
        h["Content-Range"] = "bytes %d-%d/%d" % (lo, hi, v["size"])
        self.reply(206, data[lo:hi + 1], h, hi - lo + 1)

    def delete(self, b, k):
        drop(b, k, self.arg(VERSION_ID))
        self.reply(204)

    def batch_delete(self, b):
        try: root = ET.fromstring(self.body)
        except ET.ParseError: raise Fail(400, BAD_BODY, b)
        done = []
        for item in (c for c in root if len(c)):
            k, vid = item[0].text or "", (item[1].text if len(item) > 1 else None)
            m = drop(b, k, vid)
            done.append(el(DEL["done"], **fields(DEL, key=k, vid=vid, mark=m, code=vid or m or k)))
        self.reply(200, xml(DEL["root"], *done))

    def source(self):
        raw = self.header(COPY_SOURCE)
        vid = None
        for sep in VERSION_LABEL:
            if sep in raw: raw, vid = raw.split(sep, 1)
        raw = urllib.parse.unquote(raw)  # separator + bucket + separator + key; the separator may be a token
        sep = (re.match(r"/|s\d+", raw) or re.match("", raw)).group(0)
        sb, _, sk = raw[len(sep):].partition(sep or "/")
        need_bucket(sb)
        v = current(sb, sk, vid)
        return v, read(sb, v)

    def copy(self, b, k):
        src, data = self.source()
        headers = dict(src["headers"]); headers.update(self.stored_headers())
        v = store(b, k, data, headers)
        self.reply(200, xml("s59392", **{COPY_ETAG: v["etag"], OBJ["modified"]: iso(v["time"])}),
                   etags(v["etag"]))

    def tagging(self, b, k):  # the tags an upload or a multipart start sent in its header
        v = current(b, k, self.arg(VERSION_ID))
        raw = next((x for n, x in v["headers"].items() if n in TAG_HEADER), "")
        pairs = [re.split("|".join(map(re.escape, TAG_EQ)), p, 1) + [""] for p in
                 re.split("|".join(map(re.escape, TAG_SEP)), raw) if p]
        unq = urllib.parse.unquote
        self.reply(200, xml(TAGS, *[el(TAG, **{TAG_K: unq(p[0]), TAG_V: unq(p[1])}) for p in pairs]))

    # Multipart: SegmentDownload (initiate), SharedDownload (part, complete), ChannelSync (copy part,
    # complete), EntryListFetcher (list parts), ConnectionChecker (abort).
    def upload(self, b, k, u):
        p = os.path.join(udir(b, u), "info.json")
        if not os.path.exists(p): raise Fail(404, NO_UPLOAD, u)
        info = rjson(p)
        if info["key"] != k: raise Fail(404, NO_UPLOAD, u)
        return info

    def initiate(self, b, k):
        u = newid()
        os.makedirs(udir(b, u))
        wjson(os.path.join(udir(b, u), "info.json"), dict(key=k, headers=self.stored_headers()))
        self.reply(200, xml(SUB_UPLOADS, **fields(UPLOAD_REPLY, bucket=b, key=k, upload=u)))

    def upload_part(self, b, k, u):
        self.upload(b, k, u)
        n = int(self.arg(PART_NO))
        data = self.body
        if self.header(COPY_SOURCE):
            src, data = self.source()
            rng = re.match(r"bytes=(\d+)-(\d+)$", self.header(COPY_RANGE) or "")
            if rng: data = data[int(rng.group(1)):int(rng.group(2)) + 1]
        open(os.path.join(udir(b, u), "%05d.bin" % n), "wb").write(data)
        etag = hashlib.md5(data).hexdigest()
        wjson(os.path.join(udir(b, u), "%05d.json" % n), dict(no=n, etag=etag, size=len(data),
                                                                time=time.time()))
        if self.header(COPY_SOURCE):
            return self.reply(200, xml("s49584", **{COPY_ETAG: etag, OBJ["modified"]: iso(time.time())}))
        self.reply(200, b"", etags(etag))

    def parts(self, b, u):
        d = udir(b, u)
        return [rjson(os.path.join(d, f)) for f in sorted(os.listdir(d)) if f.endswith(".json") and f[0].isdigit()]

    def list_parts(self, b, k, u):
        self.upload(b, k, u)
        marker = int(self.arg(PART_MARKER) or 0)
        ps = [p for p in self.parts(b, u) if p["no"] > marker]
        items, more = ps[:1000], len(ps) > 1000
        out = [el(PARTS["part"], **fields(PARTS, no=p["no"], modified=iso(p["time"]), etag=p["etag"],
                                          size=p["size"])) for p in items]
        head = fields(PARTS, bucket=b, key=k, upload=u, marker=marker, maxparts=1000,
                      more="true" if more else "false", next=items[-1]["no"] if more else None)
        self.reply(200, xml(SUB_UPLOADS, *out, **head))

    def complete(self, b, k, u):
        info = self.upload(b, k, u)
        ps = self.parts(b, u)  # every stored part in number order: the body's writer is not written yet
        if not ps: raise Fail(400, BAD_PART, u)
        data = b"".join(open(os.path.join(udir(b, u), "%05d.bin" % p["no"]), "rb").read() for p in ps)
        v = store(b, k, data, info["headers"])
        shutil.rmtree(udir(b, u))
        self.reply(200, xml(SUB_UPLOADS, **fields(UPLOAD_REPLY, bucket=b, key=k), **{COPY_ETAG: v["etag"]}),
                   etags(v["etag"]))

    def abort(self, b, k, u):
        self.upload(b, k, u)
        shutil.rmtree(udir(b, u))
        self.reply(204)

def drop(b, k, vid):
    """Removes one version, or puts a delete marker on the key; returns the marker's version id."""
    if not vid: return store(b, k, b"", {}, {"marker": True})["vid"] if current_or_none(b, k) else None
    for ext in (".json", ".bin"):
        if os.path.exists(os.path.join(kdir(b, k), vid + ext)): os.remove(os.path.join(kdir(b, k), vid + ext))

def current_or_none(b, k):
    try: return current(b, k)
    except Fail: return None

def xml_text(name, text):
    e = ET.Element(name); e.text = text
    return doc(e)

def main():
    global ROOT
    a = argparse.ArgumentParser(description="S3-style stand-in for CyleLin")
    a.add_argument("--port", type=int, required=True)
    a.add_argument("--root", required=True)
    o = a.parse_args()
    ROOT = os.path.abspath(o.root)
    os.makedirs(ROOT, exist_ok=True)
    ThreadingHTTPServer(("127.0.0.1", o.port), Handler).serve_forever()

if __name__ == "__main__":
    main()
